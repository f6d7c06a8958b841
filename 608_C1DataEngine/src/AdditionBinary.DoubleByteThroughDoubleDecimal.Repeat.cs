/*
 * Adds a double column element-wise to a byte, char, double, float or decimal column and writes
 * each sum into a result array of a chosen numeric type, with one Op overload per combination of
 * array types. Every overload has two paths. When CheckNulls is set, it reads the null sentinels
 * of both operand columns and of the result column once, then writes the result sentinel for any
 * row where a nullable operand holds its sentinel. Otherwise it adds every row with no
 * comparisons. Both loops check Cancelled before each row, and callers must pass a count no larger
 * than any of the three arrays.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The kernels are chosen by overload resolution on the element types of the left, right and
    /// result arrays. All state they use comes from inherited members: CheckNulls, Cancelled, and
    /// the operand Columns and ResultColumn reached through the OperandColumns view of this object.
    /// </summary>
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Double plus byte into byte. The byte is promoted to double, the sum is formed in double,
        /// and the cast truncates toward zero, so 2.9 + 3 gives 5.9, which is stored as 5.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            // The sentinel-aware path pays for two comparisons per row. It reads all column
            // metadata before the loop, so the loop body only touches the arrays and locals.
            if (this.CheckNulls)
            {
                // Columns[0] describes col1, the left operand, and Columns[1] describes col2, the
                // right operand. These flags gate the sentinel comparisons below.
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                // A non-nullable column gets the placeholder 0.0. It is never compared, because
                // the && in the row test short-circuits on the false flag, so a genuine 0 in such
                // a column is added normally and not treated as null.
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                byte rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.ByteValue : (byte)0;
                // The result sentinel is read without checking the result column's AllowNull, so
                // any null operand row receives whatever NullValue the result column reports.
                byte resultNull = ((OperandColumns)this).ResultColumn.NullValue.ByteValue;
                // Cancelled is re-read before every row. Once it turns true, the loop stops, rows
                // i through count-1 keep their previous contents in res, and the method returns
                // normally. A count of zero or less writes nothing.
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // A row counts as null when either nullable operand exactly equals its
                    // column's sentinel. With a left sentinel of -1.0, the row (-1.0, 7) writes
                    // resultNull instead of 6. A value only near the sentinel, such as -0.9999, is
                    // added as usual.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The sum is formed in double and only then narrowed. 250.5 + 10 gives
                        // 260.5 before the byte cast is applied.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        // The result sentinel replaces the sum, so null operands do not produce an
                        // arithmetic value downstream.
                        res[i] = resultNull;
                    }
                }
                // Returning here keeps the plain loop below from running and overwriting the
                // sentinels just written.
                return;
            }
            // Without CheckNulls, every row is added, including rows whose operands happen to
            // equal a column's NullValue.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus byte into char. The double sum is truncated toward zero and reinterpreted as
        /// a UTF-16 code unit, so 64.7 + 1 gives 65.7, which is stored as 'A' (code 65).
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            if (this.CheckNulls)
            {
                // The left and right flags are independent: a nullable left with a non-nullable
                // right only ever tests col1.
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                byte rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.ByteValue : (byte)0;
                // The result sentinel is read through CharValue, matching the char element type of
                // res.
                char resultNull = ((OperandColumns)this).ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // The || stops at the first match, so when the left operand is null, the right
                    // sentinel is not compared for that row.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Any fractional part of the sum is dropped by the char cast. It is not
                        // rounded, so 66.99 gives 'B' (66).
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                // Leaving here means the unconditional loop never sees rows already resolved to
                // sentinels.
                return;
            }
            // On this path, CheckNulls is false and only Cancelled can end the loop early.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus byte into double. The byte widens to double exactly, and no narrowing
        /// follows, so 1.5 + 200 is stored as 201.5.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                // The left placeholder 0.0 only fills the local when the column is not nullable,
                // and it is never compared then.
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                byte rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.ByteValue : (byte)0;
                // The result sentinel is a double here, so it must be a value the double result
                // column treats as its null marker.
                double resultNull = ((OperandColumns)this).ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // The test is exact equality on doubles: the left sentinel is compared with
                    // col1[i], and the right byte sentinel with col2[i].
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The explicit double cast on the byte states the promotion the addition
                        // would perform anyway. The sum is the full-precision double result.
                        res[i] = col1[i] + (double)col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // This is the fast path: a widening add per row and no sentinel lookups.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = col1[i] + (double)col2[i];
            }
        }

        /// <summary>
        /// Double plus byte into float. The sum is computed once in double and then rounded to the
        /// nearest float, so 0.1 + 1 becomes the float closest to 1.1.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                byte rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.ByteValue : (byte)0;
                // SingleValue supplies the float sentinel for the result column.
                float resultNull = ((OperandColumns)this).ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Rounding happens after the addition, not before, so only one rounding
                        // step to float occurs per row.
                        res[i] = (float)(col1[i] + (double)col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // This is the same double-then-float rounding as the sentinel path, without the null
            // tests.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (float)(col1[i] + (double)col2[i]);
            }
        }

        /// <summary>
        /// Double plus byte into decimal. The double sum is converted to decimal, and that
        /// conversion throws OverflowException when the sum is NaN, infinite or outside decimal's
        /// range. Such a row ends the call, leaving earlier rows written and later rows untouched.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                byte rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.ByteValue : (byte)0;
                // DecimalValue supplies the result sentinel, so null rows never go through the
                // double-to-decimal conversion.
                decimal resultNull = ((OperandColumns)this).ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The decimal holds the value of the double sum, not an exact decimal
                        // addition, so binary rounding already present in col1 carries into the
                        // result.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Without null checks, a sentinel-valued operand is converted like any other value and
            // can also trigger the overflow exception.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into long. The char is promoted to double by its code unit value, so
        /// 'A' (65) + 1.5 gives 66.5, which is stored as 66 after truncation.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                // '\0' is only a placeholder for a non-nullable char column and is never compared
                // in that case.
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // Int64Value supplies the long sentinel for the result column.
                long resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // The right sentinel is compared as a char, so the test matches on the exact
                    // code unit.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The addition runs in double because the left operand is double. The long
                        // cast then drops any fraction toward zero.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain path: every row is converted, including char columns holding '\0' as data.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into int. For example, 'a' (97) + 2.25 = 99.25, which is stored as 99.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // Int32Value supplies the int sentinel for the result column.
                int resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // A row is null if the left double equals its sentinel or the right char
                    // equals its sentinel code unit.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Truncation toward zero applies to negative sums too: -0.5 + '\0' gives
                        // -0.5, which is stored as 0.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path: char codes are widened to double and added directly.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into short. '0' (48) + 10.9 = 58.9, which is stored as 58.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // Int16Value supplies the short sentinel for the result column.
                short resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The short cast is applied to the double sum, after the addition.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // The sentinel checks are skipped entirely when CheckNulls is false.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into sbyte. Truncation is toward zero, so -3.7 + '\0' gives -3, not -4.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // SByteValue supplies the signed byte sentinel for the result column.
                sbyte resultNull = ((OperandColumns)this).ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The full double sum is formed first, then narrowed to sbyte.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Each row is independent, so a cancel midway leaves a clean prefix of computed rows.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into byte. ' ' (32) + 0.8 = 32.8, which is stored as 32.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // The byte result sentinel is fetched once for the whole batch.
                byte resultNull = ((OperandColumns)this).ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Only the integral part of the double sum reaches res.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Unconditional loop: no per-row branching beyond the Cancelled test.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into char. The code unit is shifted by the double and truncated, so 'A'
        /// (65) + 2.0 gives 'C' (67), and 'A' + 0.9 still gives 'A'.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // Both the right operand and the result use CharValue sentinels, but they come
                // from different columns and can differ.
                char resultNull = ((OperandColumns)this).ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The result is a code unit, not a concatenation, because the char is
                        // promoted to double before the addition.
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain path: each row is a single widening add followed by a char cast.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into double. The implicit conversion from char to double needs no cast,
        /// so 'A' + 0.5 is stored as 65.5.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // The result column's double sentinel is what null rows receive.
                double resultNull = ((OperandColumns)this).ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // No narrowing is applied, so the stored value is the exact double sum.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path without sentinel comparisons.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Double plus char into float. The double sum is rounded once to float: 'A' + 0.1 gives
        /// 65.1 rounded to the nearest float.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // SingleValue supplies the float result sentinel.
                float resultNull = ((OperandColumns)this).ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The cast to float happens after the double addition.
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus char into decimal. The conversion of the double sum throws OverflowException
        /// for NaN, infinity or out-of-range magnitudes, which ends the batch at that row.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                char rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.CharValue : '\0';
                // Null rows take this decimal sentinel directly and skip the conversion.
                decimal resultNull = ((OperandColumns)this).ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The decimal receives the double sum's value, so 'A' + 0.1 arrives as the
                        // decimal form of the double 65.1.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Every row, sentinel-valued or not, goes through the double-to-decimal conversion
            // here.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into long. 2.5 + 2.5 gives 5. -0.5 + -0.75 = -1.25, which is stored
        /// as -1, because truncation is toward zero.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                // Both sentinels are doubles here, and each is used only when its own column
                // allows nulls.
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // Int64Value supplies the long sentinel for the result column.
                long resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // The left test uses Columns[0]'s sentinel and the right test uses
                    // Columns[1]'s, so a value equal to the other column's sentinel is not treated
                    // as null.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The double sum is truncated to long.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain double addition per row, then the long cast.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into int. 1e3 + 0.999 = 1000.999, which is stored as 1000.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // The int result sentinel comes from Int32Value.
                int resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The fraction is discarded only after the full double sum is formed.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path: no sentinel loads or comparisons.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into short. 100.25 + 27.5 = 127.75, which is stored as 127.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // The short sentinel for null rows comes from Int16Value.
                short resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Truncation applies to the sum, not to each operand: 0.6 + 0.6 = 1.2
                        // gives 1, where truncating each operand first would give 0.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Same arithmetic as the sentinel path, without the null tests.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into sbyte. -1.5 + -1.5 = -3.0, which is stored as -3.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // SByteValue supplies the sbyte result sentinel.
                sbyte resultNull = ((OperandColumns)this).ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The double sum is narrowed to sbyte.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Unconditional add-and-narrow loop.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into byte. 0.5 + 0.4 = 0.9, which is stored as 0.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // The byte result sentinel is fetched once for the whole batch.
                byte resultNull = ((OperandColumns)this).ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The byte cast is applied to the double sum.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path without sentinel lookups.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into char. 60.0 + 5.5 = 65.5, which is stored as 'A' (65).
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // The char sentinel for null rows comes from CharValue.
                char resultNull = ((OperandColumns)this).ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The sum is truncated to a UTF-16 code unit.
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain loop: add, then cast to char.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into double, with no conversion: IEEE double addition, so 0.1 + 0.2
        /// is stored as 0.30000000000000004.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // The double result sentinel replaces the sum for null rows.
                double resultNull = ((OperandColumns)this).ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The value is stored exactly as the addition produces it.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain double addition for each row until count or cancellation.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = col1[i] + col2[i];
            }
        }

        /// <summary>
        /// Double plus double into float. The double sum is rounded to the nearest float, and
        /// magnitudes beyond float's range become infinity.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // SingleValue supplies the float sentinel for null rows.
                float resultNull = ((OperandColumns)this).ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // A single rounding step from the double sum to float.
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path with the same rounding.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (float)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus double into decimal. Converting the double sum throws OverflowException when
        /// it is NaN, infinite or beyond decimal's range, ending the batch at that row.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                double rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DoubleValue : 0.0;
                // Rows with a null operand take this sentinel and skip the conversion that could
                // throw.
                decimal resultNull = ((OperandColumns)this).ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The decimal receives the value of the double sum, so 0.1 + 0.2 arrives
                        // carrying double's rounding.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Every row is converted here, with no sentinel short-cut.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into long. The float widens exactly to double before the addition, so
        /// 1.5 + 0.25f = 1.75, which is stored as 1.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                // The right sentinel is kept as a float, so the comparison below is done in float
                // on the raw column values. 0f is only a placeholder for non-nullable columns.
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // Int64Value supplies the long sentinel for the result column.
                long resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // col2[i] is compared with the float sentinel before any widening takes place.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The sum is formed in double, then truncated to long.
                        res[i] = (long)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path: widen the float, add, truncate.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (long)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into int. 10.0 + 0.75f = 10.75, which is stored as 10.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // The int sentinel for null rows comes from Int32Value.
                int resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The float is promoted implicitly, and the double sum is truncated to
                        // int.
                        res[i] = (int)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain loop without sentinel tests.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (int)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into short. 300.0 + -0.5f = 299.5, which is stored as 299.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // Int16Value supplies the short result sentinel.
                short resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The short cast is applied to the double sum.
                        res[i] = (short)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path with the same conversion.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (short)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into sbyte. -2.0 + -0.9f gives about -2.9, which is stored as -2.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // SByteValue supplies the sbyte result sentinel.
                sbyte resultNull = ((OperandColumns)this).ResultColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // Truncation toward zero of the double sum.
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain add-and-narrow loop.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into byte. 3.0 + 0.5f = 3.5, which is stored as 3.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // The byte sentinel for null rows is read once here.
                byte resultNull = ((OperandColumns)this).ResultColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The float is widened, the sum taken in double, and the result cast to
                        // byte.
                        res[i] = (byte)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // No sentinel tests on this path.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (byte)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into char. 64.0 + 1.0f = 65.0, which is stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // CharValue supplies the char sentinel for the result column.
                char resultNull = ((OperandColumns)this).ResultColumn.NullValue.CharValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The double sum is truncated to a code unit.
                        res[i] = (char)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path with the same char cast.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (char)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into double. The float widens exactly, so 1.0 + 0.1f stores the double
        /// form of the float 0.1, about 1.100000001, not 1.1.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // The double result sentinel replaces the sum for null rows.
                double resultNull = ((OperandColumns)this).ResultColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The explicit cast shows that the float is widened before the addition.
                        // No further rounding is applied.
                        res[i] = col1[i] + (double)col2[i];
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Plain widening add per row.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = col1[i] + (double)col2[i];
            }
        }

        /// <summary>
        /// Double plus float into float. The addition runs in double and is rounded back to float
        /// once, rather than being performed in float arithmetic.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // SingleValue supplies the float sentinel for the result column.
                float resultNull = ((OperandColumns)this).ResultColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // One rounding step from the double sum to float.
                        res[i] = (float)(col1[i] + (double)col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path with the same double-then-float rounding.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (float)(col1[i] + (double)col2[i]);
            }
        }

        /// <summary>
        /// Double plus float into decimal. The double sum is converted to decimal, and that
        /// conversion throws OverflowException for NaN, infinity or out-of-range sums, which ends
        /// the batch at that row.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                float rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.SingleValue : 0f;
                // Null rows take this decimal sentinel without conversion.
                decimal resultNull = ((OperandColumns)this).ResultColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The decimal carries the value of the double sum, including the float
                        // operand's binary rounding.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Every row is converted here, so sentinel-valued operands can also trigger the
            // exception.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (decimal)(col1[i] + col2[i]);
            }
        }

        /// <summary>
        /// Double plus decimal into long. C# has no implicit conversion between double and decimal,
        /// so col2[i] is explicitly converted to double, and decimal digits beyond double precision
        /// are lost before the addition. For example, 1.5 + 2.25m = 3.75, which is stored as 3.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            if (this.CheckNulls)
            {
                bool leftNullable = ((OperandColumns)this).Columns[0].AllowNull;
                bool rightNullable = ((OperandColumns)this).Columns[1].AllowNull;
                double leftNull = leftNullable ? ((OperandColumns)this).Columns[0].NullValue.DoubleValue : 0.0;
                // decimal.Zero is only a placeholder for a non-nullable right column and is never
                // compared then.
                decimal rightNull = rightNullable ? ((OperandColumns)this).Columns[1].NullValue.DecimalValue : decimal.Zero;
                // Int64Value supplies the long sentinel for the result column.
                long resultNull = ((OperandColumns)this).ResultColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !this.Cancelled; i++)
                {
                    // The right sentinel is compared in decimal, before any conversion, so the
                    // null test is exact in decimal terms.
                    if (!((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i])))
                    {
                        // The decimal is converted to double, the sum is formed in double, and the
                        // result is truncated to long.
                        res[i] = (long)(col1[i] + (double)col2[i]);
                    }
                    else
                    {
                        res[i] = resultNull;
                    }
                }
                return;
            }
            // Fast path: convert the decimal, add, truncate, with no sentinel checks.
            for (int i = 0; i < count && !this.Cancelled; i++)
            {
                res[i] = (long)(col1[i] + (double)col2[i]);
            }
        }
    }
}
