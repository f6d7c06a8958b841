/*
 * Subtracts one column array from another element by element and writes the first count
 * differences into res. The overloads cover an sbyte first operand with a char, double, float or
 * decimal second operand, and a byte first operand with a long second operand. Each one converts
 * the difference to the element type of res. Every overload follows the same pattern. When
 * CheckNulls is set, the null markers are read once from InputColumns and OutputColumn, and any
 * row whose operand equals its column's marker gets the output marker instead of a difference.
 * Otherwise the plain loop runs. Both loops poll Cancelled before each element.
 */
using System.Diagnostics;
namespace C1.DataEngine
{
	/// <summary>
	/// Each method overrides a typed hook of BinaryArrayOperation, and the array types of col1,
	/// col2 and res select the overload. The overloads differ in their element types, in the
	/// arithmetic type the subtraction runs in, and in the final cast.
	/// </summary>
	internal class SubtractBinary : BinaryArrayOperation
	{
        /// <summary>
        /// Both sbyte and char promote to int, so the difference lies between -128 - 65535 = -65663
        /// and 127 - 0 = 127. It always fits, and the conversion to decimal is exact. For example,
        /// col1 = -5 and col2 = 'A' (65) gives -70m.
        /// </summary>
        internal override void Apply(sbyte[] col1, char[] col2, decimal[] res, int count)
        {
            // With CheckNulls off, the method takes the second loop, which never looks at null
            // markers.
            if (CheckNulls)
            {
                // Each flag records whether that input may hold nulls. A false flag short-circuits
                // the marker comparison for that side in the loop below.
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                // When the column does not allow nulls, 0 or '\0' is stored only as a placeholder.
                // It is never compared, because the flag guarding the comparison is false.
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                char c = flag2 ? base.InputColumns[1].NullValue.CharValue : '\0';
                // The output marker is read unconditionally, so OutputColumn must provide a
                // decimal null value whenever CheckNulls is set.
                decimal num = base.OutputColumn.NullValue.DecimalValue;
                // The loop stops as soon as Cancelled turns true. The remaining res elements keep
                // whatever they held before. A count of zero or less writes nothing. Arrays
                // shorter than count cause an IndexOutOfRangeException at the first index past
                // their end.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // Nulls are sentinel values, so an ordinary value equal to its column's marker
                    // is also treated as null. A match on either side is enough, and the
                    // subtraction is skipped for that row.
                    if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    // This step is reached only when neither operand matched its marker, so the
                    // result is always a real difference, never a marker mixed into arithmetic.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Without the null test, marker values are subtracted like any other value, and
                // their differences land in res.
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Here col1 is promoted to double and the subtraction runs in double. The cast to long
        /// then truncates toward zero: 10 - 2.7 = 7.3 becomes 7, and -10 - 0.5 = -10.5 becomes -10.
        /// For a NaN, infinite or out-of-range difference, C# leaves the result of the cast
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                long num2 = base.OutputColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // The double marker is matched by exact equality, so only a bit-for-bit equal
                    // value counts as null. A value that differs only by rounding is subtracted
                    // normally.
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    // The result is truncated toward zero, not rounded, so 3 - 0.9 = 2.1 gives 2,
                    // and 3 - 0.1 = 2.9 also gives 2.
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (long)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// This uses the same double subtraction and truncation as the long overload, but narrows
        /// to int. A double difference outside the int range has no specified result in an
        /// unchecked context.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                int num2 = base.OutputColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (int)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The double difference is truncated toward zero into short. For example, 100 - 0.25 =
        /// 99.75 is stored as 99.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                short num2 = base.OutputColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (short)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The double difference is truncated toward zero into sbyte. For example, 5 - 2.5 = 2.5 is
        /// stored as 2. Differences outside -128..127 are converted from double, not narrowed from
        /// an integer, so no wraparound is guaranteed.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                sbyte b2 = base.OutputColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (sbyte)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// Negative differences fall outside the byte range. For example, 3 - 5.0 = -2.0 is
        /// converted from double, so, unlike the integer narrowing in the decimal overloads, it is
        /// not guaranteed to become 254. In-range results truncate, so 10 - 0.5 = 9.5 gives 9.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                byte b2 = base.OutputColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (byte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The truncated double difference becomes a UTF-16 code unit. For example, 70 - 5.0 = 65.0
        /// is stored as 'A'.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                char c = base.OutputColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = c;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (char)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// Every sbyte value is exactly representable as a double, so the only rounding is in the
        /// double subtraction itself. The cast to double changes nothing.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                double num2 = base.OutputColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    // Fractions of col2 are kept here: 10 - 2.5 gives 7.5.
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The difference is computed in double and then rounded to the nearest float. Digits
        /// beyond float precision are lost at this step, not during the subtraction.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                float num2 = base.OutputColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (float)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Converting a double to decimal throws OverflowException for NaN, for infinity, or for a
        /// magnitude beyond the decimal range. Such a throw ends the loop, and the elements after
        /// it are not written.
        /// </summary>
        internal override void Combine(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                double num = flag2 ? base.InputColumns[1].NullValue.DoubleValue : 0.0;
                decimal num2 = base.OutputColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (decimal)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// With a float second operand, col1 is promoted to float, and the subtraction runs at
        /// float precision before truncation toward zero into long. For example, 10 - 2.5f = 7.5f
        /// gives 7.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                // The float marker is compared with == against each col2 element, so only an
                // exactly equal float is treated as null.
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                long num2 = base.OutputColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (long)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The float difference is truncated toward zero into int. For example, -7 - 0.75f = -7.75f
        /// gives -7.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                int num2 = base.OutputColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (int)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The float difference is truncated toward zero into short. A result outside the short
        /// range is a floating-to-integral conversion, not integer wraparound.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                short num2 = base.OutputColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (short)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The float difference is truncated toward zero into sbyte. For example, 20 - 4.5f = 15.5f
        /// gives 15.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                sbyte b2 = base.OutputColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (sbyte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The float difference is truncated into byte. Negative differences such as 1 - 2f = -1f
        /// are outside the byte range, and the conversion does not define a wrapped value for them.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                byte b2 = base.OutputColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (byte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The float difference is truncated into a char code unit. For example, 100 - 2.5f = 97.5f
        /// gives 97, which is 'a'.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                char c = base.OutputColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = c;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (char)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// The subtraction finishes in float before widening, so the double holds float rounding.
        /// For example, 0 - 0.1f stores the float nearest to -0.1, widened, not the double -0.1.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                double num2 = base.OutputColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The arithmetic already runs in float, so the float cast adds no further rounding.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                float num2 = base.OutputColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (float)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Converting a float to decimal throws OverflowException for NaN, for infinity, or for a
        /// value beyond the decimal range. Elements after the throwing one are not written.
        /// </summary>
        internal override void Combine(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                float num = flag2 ? base.InputColumns[1].NullValue.SingleValue : 0f;
                decimal num2 = base.OutputColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// From here on, the second operand is decimal. Unlike the float and double overloads, col2
        /// is first converted to long and the subtraction is done in long, except for decimal output.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                // Decimal equality ignores scale, so a col2 value of 2.0m matches a marker of 2m.
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                long num = base.OutputColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // Both marker tests run before the (long) conversion. A row flagged as null
                    // therefore never reaches the conversion, however large its col2 value is.
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    // The (long) conversion drops col2's fraction toward zero, so 10 - 2.9m gives
                    // 10 - 2 = 8, not 7.1. A col2 value outside the long range after truncation
                    // throws OverflowException, because decimal narrowing always checks
                    // its range. When that happens, the remaining elements are not written.
                    res[i] = (long)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    // The same conversion runs here without a null test. A decimal marker value
                    // outside the long range will throw here instead of being skipped.
                    res[j] = (long)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// col2 is truncated toward zero before the subtraction. For example, 100 - 5.9m becomes
        /// 100 - 5 = 95. A col2 value outside the long range still throws OverflowException during
        /// the conversion.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                int num = base.OutputColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    // The difference is computed in long and narrowed unchecked to int or short,
                    // so only its low bits are kept.
                    res[i] = (int)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (int)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// For example, 0 - 40000m gives -40000 in long, which keeps only its low 16 bits as short
        /// and becomes 25536.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                short num = base.OutputColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    res[i] = (short)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (short)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// For negative fractions, truncation moves toward zero too. For example, -3 - 1.99m
        /// becomes -3 - 1 = -4.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                sbyte b2 = base.OutputColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    // The long difference can fall outside sbyte. For example, 100 - (-100) = 200
                    // wraps to -56 in an unchecked context.
                    res[i] = (sbyte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (sbyte)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The decimal operand is truncated to long before the subtraction, just as in the other
        /// integral outputs.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                byte b2 = base.OutputColumn.NullValue.ByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    // A negative long difference wraps modulo 256 when stored as byte. For example,
                    // 3 - 5 = -2 is stored as 254.
                    res[i] = (byte)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (byte)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The long difference keeps only its low 16 bits as char. For example, 5 - 10m = -5
        /// becomes the code unit 0xFFFB.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                char c = base.OutputColumn.NullValue.CharValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = c;
                        continue;
                    }
                    res[i] = (char)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (char)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The long difference converts to double exactly while its magnitude is at most 2^53.
        /// Larger col2 values round to the nearest double.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                double num = base.OutputColumn.NullValue.DoubleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    // The result is a whole number because col2 was truncated to long first.
                    // Fractional parts of col2 never reach the output.
                    res[i] = (double)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (double)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// The long difference rounds to float's 24-bit significand. For example, 0 - 16777217m =
        /// -16777217 becomes -16777216f.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                float num = base.OutputColumn.NullValue.SingleValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    res[i] = (float)(col1[i] - (long)col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (float)(col1[j] - (long)col2[j]);
                }
            }
        }

        /// <summary>
        /// Here col1 is promoted to decimal and no long conversion happens, so col2 values outside
        /// the long range are accepted. Decimal subtraction is always range-checked, though. A
        /// difference beyond the decimal range, such as 1 - decimal.MinValue, throws
        /// OverflowException.
        /// </summary>
        internal override void Combine(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                sbyte b = flag ? base.InputColumns[0].NullValue.SByteValue : ((sbyte)0);
                decimal d = flag2 ? base.InputColumns[1].NullValue.DecimalValue : 0m;
                decimal num = base.OutputColumn.NullValue.DecimalValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && d == col2[i]))
                    {
                        res[i] = num;
                        continue;
                    }
                    // With decimal output, col2's fraction is kept. For example, 10 - 2.5m
                    // gives 7.5m.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (decimal)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// With a byte first operand and a long second operand, col1 is promoted to long. The
        /// (long) cast is an identity. For example, 5 - 3L gives 2.
        /// </summary>
        internal override void Combine(byte[] col1, long[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                byte b = flag ? base.InputColumns[0].NullValue.ByteValue : ((byte)0);
                // The long marker is matched exactly against each col2 element. Any col2 element
                // equal to it yields the output marker, even when col1 is an ordinary value.
                long num = flag2 ? base.InputColumns[1].NullValue.Int64Value : 0L;
                long num2 = base.OutputColumn.NullValue.Int64Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    // The long subtraction can exceed the long range only for col2 values near
                    // long.MinValue. In an unchecked context, such a result wraps.
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (long)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Only the low 32 bits of the long difference are kept. For example, 0 - 4294967296L
        /// (2^32) is stored as 0.
        /// </summary>
        internal override void Combine(byte[] col1, long[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                byte b = flag ? base.InputColumns[0].NullValue.ByteValue : ((byte)0);
                long num = flag2 ? base.InputColumns[1].NullValue.Int64Value : 0L;
                int num2 = base.OutputColumn.NullValue.Int32Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    // For differences within the int range, the narrowing is exact. For example,
                    // 200 - 1000L gives -800.
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (int)(col1[j] - col2[j]);
                }
            }
        }
        
        /// <summary>
        /// The long difference is narrowed to its low 16 bits. For example, 200 - (-40000L) = 40200
        /// is stored as -25336.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                byte b = flag ? base.InputColumns[0].NullValue.ByteValue : ((byte)0);
                long num = flag2 ? base.InputColumns[1].NullValue.Int64Value : 0L;
                short num2 = base.OutputColumn.NullValue.Int16Value;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = num2;
                        continue;
                    }
                    // Only the difference is narrowed. The marker comparison above is done on the
                    // unconverted byte and long values.
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    res[j] = (short)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The long difference is narrowed to its low 8 bits as sbyte. For example, 255 - 0L = 255
        /// is stored as -1, and 0 - 1L = -1 stays -1.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool flag = base.InputColumns[0].AllowNull;
                bool flag2 = base.InputColumns[1].AllowNull;
                byte b = flag ? base.InputColumns[0].NullValue.ByteValue : ((byte)0);
                long num = flag2 ? base.InputColumns[1].NullValue.Int64Value : 0L;
                sbyte b2 = base.OutputColumn.NullValue.SByteValue;
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
                    {
                        res[i] = b2;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int j = 0; j < count && !Cancelled; j++)
                {
                    // Without the null test, a marker value in either input is narrowed like any
                    // other difference, so it can come out as an ordinary sbyte.
                    res[j] = (sbyte)(col1[j] - col2[j]);
                }
            }
        }
    }
}
