/*
 * Multiplies a double column element by element with a second numeric column and writes each
 * product into a result array of a chosen type. The second column can be long, int, short, sbyte
 * or byte. Each Op overload handles one pairing of second-operand type and result type, and every
 * overload has the same two-branch shape. When the inherited nullToValue flag is set, each operand
 * column that AllowNull has its null sentinel read once. Any row matching a sentinel gets the
 * result column's sentinel instead of a product. Both loops stop as soon as the inherited cancel
 * flag turns true.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Supplies typed multiplication kernels that override BinaryOperation members, with Columns[0]
    /// as the double operand, Columns[1] as the second operand and ResultColumn as the target. Each
    /// loop indexes col1, col2 and res from 0 to count-1, so all three arrays must hold at least
    /// count elements or an IndexOutOfRangeException is thrown partway through.
    /// </summary>
    class MultiplyBinary : BinaryOperation
    {
        #region DataTypes Binary Operation

        /// <summary>
        /// The long operand is converted to double before the multiply, so magnitudes above 2^53
        /// can lose low bits. The double product is then rounded once to float, and a product
        /// beyond float's range becomes infinity.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            // The loop overwrites compareNull on every row before reading it, so its initial false
            // value is never used.
            var compareNull = false;

            // nullToValue chooses the sentinel-aware loop. Without it, every row is multiplied
            // with no null test.
            if (nullToValue)
            {
                // Despite their names, these flags hold AllowNull: true means the column may
                // contain its null sentinel and has to be tested row by row.
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                // When a column disallows nulls, the fallback 0 is never compared, because the &&
                // in the row test short-circuits. A real 0 in such a column is therefore
                // multiplied normally and not treated as null.
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                long compareLong = col2NonNullValue ? Columns[1].NullValue.Int64Value : 0;
                // All three sentinels are read once before the loop, so the per-row work is only
                // comparisons and a multiply.
                float resultNullValue = ResultColumn.NullValue.SingleValue;

                // cancel is re-read before each row. Once it turns true, the loop exits, and res
                // keeps whatever it already held from that index onward.
                for (int i = 0; i < count && !cancel; i++)
                {
                    // A row counts as null if either operand equals its column's sentinel. For
                    // example, with a col2 sentinel of -1, col1[i]=3.0 and col2[i]=-1 store the
                    // result sentinel rather than -3.
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareLong == col2[i]);

                    // Only the non-null branch multiplies, so a sentinel row never reaches the
                    // narrowing conversion.
                    res[i] = compareNull ? resultNullValue : (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                // With nullToValue off, sentinel values are multiplied like any other number.
                for (int i = 0; i < count && !cancel; i++)
                {
                    // The float cast applies to the double product and not to each operand, so the
                    // multiply keeps double precision and rounds only once.
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is converted to decimal, and that conversion throws OverflowException
        /// for NaN, infinity or magnitudes beyond decimal's range. The exception leaves the rows
        /// before it already written.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                // The setup matches the float overload, and only the result sentinel's type
                // changes.
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                long compareLong = col2NonNullValue ? Columns[1].NullValue.Int64Value : 0;
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareLong == col2[i]);

                    // A null row skips the conversion, so a sentinel pair never reaches the
                    // decimal overflow check.
                    res[i] = compareNull ? resultNullValue : (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    // With nullToValue off, a NaN or infinite col1 value reaches the decimal
                    // conversion and throws; the exception to this is 0 times infinity, which is
                    // NaN and throws as well.
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// col2[i] is widened to double and the product is computed in double, then truncated
        /// toward zero into long. For example, col1[i]=2.5 and col2[i]=3 give 7.5, which is stored
        /// as 7.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                // The int sentinel is compared directly against int elements, so a match is exact.
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // In an unchecked context, a product that is NaN or outside long's range
                    // converts to an unspecified value instead of throwing.
                    res[i] = compareNull ? resultNullValue : (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Negative products also truncate toward zero, so -2.5 * 3 = -7.5 becomes -7.
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is truncated into int. For example, 1.9 * 2 = 3.8 is stored as 3, and only
        /// truncated values from -2147483648 to 2147483647 convert exactly.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                // This int sentinel goes into res as-is for null rows and never passes through the
                // double conversion.
                int resultNullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    // The col1 test is an exact floating equality, so a value that differs from
                    // the sentinel by any rounding error is multiplied as an ordinary number.
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    res[i] = compareNull ? resultNullValue : (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Truncation toward zero here turns -0.5 * 1 into 0, not -1.
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncated products from -32768 to 32767 are stored exactly in short. For example, 100.7
        /// * 300 = 30210 (within rounding) fits, while larger magnitudes follow the unchecked
        /// conversion rule.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                // The short result sentinel is read through Int16Value to match the res element
                // type.
                short resultNullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // The product is computed in double first, so an int operand near its limit
                    // cannot overflow during the multiply itself.
                    res[i] = compareNull ? resultNullValue : (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte holds -128 to 127. For example, 12.5 * 10 = 125.0 stores 125, but 12.5 * 11 =
        /// 137.5 lies outside the range.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                // SByteValue supplies the result sentinel in the same signed 8-bit type as res.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // Both operands feed one double multiply, and the result is then truncated
                    // toward zero into sbyte.
                    res[i] = compareNull ? resultNullValue : (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// byte holds 0 to 255, so a negative product such as -2.0 * 3 lies outside the range and
        /// follows the unchecked conversion rule.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                // ByteValue supplies the unsigned 8-bit result sentinel.
                byte resultNullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // For example, 63.75 * 4 = 255.0 is the largest product stored exactly.
                    res[i] = compareNull ? resultNullValue : (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is first converted to ushort, then reinterpreted as a UTF-16 code unit. For
        /// example, 16.25 * 4 = 65.0 becomes code 65.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                // CharValue supplies the sentinel, which is stored as a code unit for null rows.
                char resultNullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // Null rows store the char sentinel directly and skip the ushort step.
                    res[i] = compareNull ? resultNullValue : (char)(ushort)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Only truncated products from 0 to 65535 map to a well-defined code unit.
                    res[i] = (char)(ushort)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The int operand converts to double exactly, so the only rounding is in the multiply
        /// itself.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                double resultNullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // The cast is an identity, so a non-null row stores the product exactly as
                    // computed. For example, 0.1 * 3 gives 0.30000000000000004.
                    res[i] = compareNull ? resultNullValue : (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float result is rounded from the double product. For example, 0.1 * 3 stores the
        /// nearest float to 0.30000000000000004.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                float resultNullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // Null rows store the float sentinel without any rounding step.
                    res[i] = compareNull ? resultNullValue : (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Decimal conversion of the double product throws for NaN, infinity or out-of-range
        /// values. For example, 1e300 * 2 exceeds decimal's range.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                int compareInt = col2NonNullValue ? Columns[1].NullValue.Int32Value : 0;
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareInt == col2[i]);

                    // Only non-null rows reach the throwing conversion.
                    res[i] = compareNull ? resultNullValue : (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The short operand widens exactly to double, so a long result can exceed short's range.
        /// For example, 1000.0 * 30000 = 30000000 is stored without loss.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                // The (short)0 fallback is never compared when the column disallows nulls, because
                // the short-circuited test skips it.
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    // The short sentinel and col2[i] are compared as integers, so any element
                    // equal to the sentinel marks the row null.
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Each truncated product is stored in int. For example, 2.75 * -4 = -11.0 stores -11.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // Int32Value is read once for every null row of this call.
                int resultNullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double operand still decides the scale, so two short-typed columns can yield a
        /// product outside short's range. For example, 400.0 * 100 = 40000 exceeds 32767.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The result sentinel shares the Int16Value accessor with the col2 sentinel but
                // reads from ResultColumn.
                short resultNullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte results hold only -128 to 127. For example, -8.5 * 15 = -127.5 truncates to -127,
        /// which fits.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The sbyte result sentinel is read once and reused for every null row.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// For the byte result, a product truncating to 0 through 255 is stored exactly. For
        /// example, 0.9 * 1 truncates to 0.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The byte sentinel is read from ResultColumn, not from either operand column.
                byte resultNullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product passes through ushort before becoming char. For example, 24.25 * 4 = 97.0
        /// yields code 97.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The char sentinel is assigned as-is for null rows.
                char resultNullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (char)(ushort)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(ushort)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Every short converts to double exactly, so the only rounding is in the multiply.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The double result sentinel is written for rows where either operand matches its
                // sentinel.
                double resultNullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is rounded once from double to float, so differences beyond float's roughly
        /// 7 significant digits are lost.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The float sentinel bypasses rounding for null rows.
                float resultNullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Conversion to decimal throws OverflowException for a NaN or infinite product and
        /// otherwise keeps the double's value.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                short compareShort = col2NonNullValue ? Columns[1].NullValue.Int16Value : (short)0;
                // The decimal sentinel is read once, outside the row loop.
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareShort == col2[i]);

                    res[i] = compareNull ? resultNullValue : (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte operand ranges over -128 to 127 and widens exactly to double, and the product
        /// is truncated toward zero into long.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                // The (sbyte)0 fallback stays unused unless the column allows nulls.
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    // The sentinel comparison promotes both sbyte values to int, which keeps the
                    // match exact.
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is truncated into int. For example, 3.5 * -3 = -10.5 stores -10.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // Int32Value is the result sentinel, independent of the sbyte operand's own
                // sentinel.
                int resultNullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// A short result is exact only when the truncated product is within -32768 to 32767.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The short result sentinel is fetched through Int16Value.
                short resultNullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Both col2 and res are sbyte, but the double factor can push the product out of range.
        /// For example, 2.0 * 100 = 200 exceeds 127.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // col2's sentinel and the result sentinel both use SByteValue but come from
                // different columns.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// A negative sbyte operand with a positive col1 gives a negative product, which lies
        /// outside byte's 0 to 255 range.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The byte result sentinel is read through ByteValue.
                byte resultNullValue = ResultColumn.NullValue.ByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated to ushort and then taken as a char code. For example,
        /// 1.5 * 2 = 3.0 gives code 3.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The char sentinel is read once for the whole loop.
                char resultNullValue = ResultColumn.NullValue.CharValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (char)(ushort)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (char)(ushort)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Every sbyte is exactly representable as a double, so the result equals the IEEE product
        /// of the two values.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The double result sentinel replaces the product for null rows.
                double resultNullValue = ResultColumn.NullValue.DoubleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float result comes from one rounding of the double product.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // SingleValue supplies the float result sentinel.
                float resultNullValue = ResultColumn.NullValue.SingleValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (float)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (float)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// A NaN or infinite col1 element makes the decimal conversion throw, unless that row was
        /// already replaced by the sentinel.
        /// </summary>
        internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                sbyte compareSbyte = col2NonNullValue ? Columns[1].NullValue.SByteValue : (sbyte)0;
                // The decimal result sentinel is read before iteration starts.
                decimal resultNullValue = ResultColumn.NullValue.DecimalValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareSbyte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (decimal)(col1[i] * col2[i]);
                }
            }
        }
        
        /// <summary>
        /// The byte operand is 0 to 255 and widens exactly. For example, 1.5 * 200 = 300.0 is
        /// stored as 300 in long.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                // The (byte)0 fallback is only a placeholder that the short-circuited comparison
                // never reads when nulls are disallowed.
                byte compareByte = col2NonNullValue ? Columns[1].NullValue.ByteValue : (byte)0;
                long resultNullValue = ResultColumn.NullValue.Int64Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    // A row matches when col1 equals its double sentinel or col2 equals its byte
                    // sentinel; either match alone is enough.
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareByte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (long)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (long)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is truncated toward zero into int. For example, 0.5 * 255 = 127.5 stores
        /// 127.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                byte compareByte = col2NonNullValue ? Columns[1].NullValue.ByteValue : (byte)0;
                // Int32Value supplies the result sentinel for null rows.
                int resultNullValue = ResultColumn.NullValue.Int32Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareByte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (int)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (int)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated product must lie within -32768 to 32767 to be stored exactly in short. For
        /// example, 200.0 * 200 = 40000 does not fit.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                byte compareByte = col2NonNullValue ? Columns[1].NullValue.ByteValue : (byte)0;
                // The short result sentinel comes from ResultColumn.
                short resultNullValue = ResultColumn.NullValue.Int16Value;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareByte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (short)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    res[i] = (short)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte results hold -128 to 127. For example, 0.5 * 255 = 127.5 truncates to 127, the
        /// largest value that fits.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
            var compareNull = false;

            if (nullToValue)
            {
                bool col1NonNullValue = Columns[0].AllowNull;
                bool col2NonNullValue = Columns[1].AllowNull;
                double compareDouble = col1NonNullValue ? Columns[0].NullValue.DoubleValue : 0;
                byte compareByte = col2NonNullValue ? Columns[1].NullValue.ByteValue : (byte)0;
                // The sbyte result sentinel is read once per call.
                sbyte resultNullValue = ResultColumn.NullValue.SByteValue;

                for (int i = 0; i < count && !cancel; i++)
                {
                    compareNull = (col1NonNullValue && compareDouble == col1[i]) || (col2NonNullValue && compareByte == col2[i]);

                    res[i] = compareNull ? resultNullValue : (sbyte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                {
                    // Without sentinel tests, this loop still honours cancel and stops at the
                    // first row checked after it turns true.
                    res[i] = (sbyte)(col1[i] * col2[i]);
                }
            }
        }

        #endregion
    }
}
