/*
 * Divides a column of 16-bit values by a second integer column row by row, and writes each
 * quotient into a result array of a chosen numeric or character type. Every overload follows the
 * same path. When CheckNulls is set, it reads the null sentinels of both operands and of the
 * result once. Then, for each row, it writes the result sentinel if either input equals its
 * sentinel, and the quotient otherwise. Without CheckNulls it divides every row. The division is
 * always integer division in the promoted operand type, and the quotient is then converted to the
 * result element type. Each loop polls Cancelled before every row and stops early once it is true.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Operands[0] supplies the sentinel compared with col1 and Operands[1] the one compared with
    /// col2, so the first operand is the dividend and the second the divisor. Result provides the
    /// sentinel written for null rows. The overloads differ only in the divisor element type and
    /// the result element type.
    /// </summary>
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divides short by long. col1[i] is widened to long, so the quotient is a long truncated
        /// toward zero, which is then narrowed to short. Unless the build enables overflow
        /// checking, the narrowing keeps the low 16 bits. The only overflowing case, -32768 / -1L =
        /// 32768, is therefore stored as -32768.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, short[] res, int count)
        {
            // CheckNulls selects between the sentinel-aware loop and a plain loop. The plain loop
            // treats sentinel values as ordinary numbers and divides them.
            if (CheckNulls)
            {
                // AllowNull and the sentinels are read once before the loop rather than on every
                // row.
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                // When an operand does not allow nulls, its placeholder of 0 is never compared,
                // because the AllowNull test short-circuits the comparison below.
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                // The result sentinel is read in the result element type, so each overload uses
                // the accessor that matches its res array.
                Int16 nullResult = Result.NullValue.Int16Value;
                
                // Cancelled is checked before each row. Once it is true the loop ends, and the
                // entries from that row up to count keep whatever the caller left in res.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    // The sentinel test comes before the division, so a divisor equal to its
                    // sentinel is never divided by, even when that sentinel is zero. A null in
                    // either operand makes the row null.
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // Integer division by a zero divisor that is not a sentinel throws
                    // DivideByZeroException. The rows before it stay written and the rest are left
                    // untouched.
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Only count rows are processed. col1, col2 and res must each hold at least count
                // elements, or indexing throws.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The same long division as above, narrowed to sbyte. For example, 1000 / 2L = 500, whose
        /// low byte is 244, which reads as -12 as an sbyte when overflow checking is off.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                SByte nullResult = Result.NullValue.SByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // 1000 / 3L = 333 is truncated toward zero before the cast, then wraps to 77
                    // in 8 bits.
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The long quotient is narrowed to byte. Division truncates toward zero, so -10 / 3L = -3,
        /// and the unchecked cast to byte stores 253.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                Byte nullResult = Result.NullValue.ByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // Negative quotients therefore appear as large byte values, and a quotient of
                    // 256 stores 0.
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }

        }
        internal override void Combine(short[] col1, long[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                Char nullResult = Result.NullValue.CharValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Stores a double, but the division itself is still done on integers: 7 / 2L yields 3,
        /// which becomes 3.0. The implicit long-to-double conversion is exact here, because any
        /// quotient of a short has a magnitude of at most 32768.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                Double nullResult = Result.NullValue.DoubleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // No cast is needed because long converts implicitly to double.
                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Same as the double overload but with float results. Every integer magnitude up to 32768
        /// is exactly representable in float, so -9 / 4L stores exactly -2f.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                Single nullResult = Result.NullValue.SingleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Converts the long quotient to decimal, which holds every long exactly. -7 / 2L gives -3,
        /// stored as -3m with no fractional digits.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int64 null2 = allowNull2 ? Operands[1].NullValue.Int64Value : 0L;

                Decimal nullResult = Result.NullValue.DecimalValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // The Decimal cast applies after the division, so the fraction is already gone
                    // when the conversion happens.
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Divides short by int. col1[i] is promoted to int and the int quotient widens implicitly
        /// to long. Because the dividend is a short, -32768 / -1 = 32768 fits in int, so the int
        /// division cannot overflow here.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                // The divisor sentinel is read as Int32 to match the element type of col2.
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Int64 nullResult = Result.NullValue.Int64Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // No cast is needed here because int converts implicitly to long.
                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// The int quotient is stored directly. 100 / -7 = -14, because the division truncates
        /// toward zero rather than flooring.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Int32 nullResult = Result.NullValue.Int32Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// The int quotient is narrowed to short. Only -32768 / -1 exceeds the short range, and
        /// without overflow checking it stores -32768.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Int16 nullResult = Result.NullValue.Int16Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The int quotient is narrowed to sbyte. Quotients from -128 to 127 are stored unchanged,
        /// while 130 / 1 = 130 keeps only its low byte and reads back as -126 when overflow
        /// checking is off.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                SByte nullResult = Result.NullValue.SByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The int quotient is narrowed to byte. Only 0 to 255 survive unchanged, so without
        /// overflow checking 256 / 1 stores 0 and a quotient of -1 stores 255.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Byte nullResult = Result.NullValue.ByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }

        }
        internal override void Combine(short[] col1, int[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Char nullResult = Result.NullValue.CharValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The int quotient converts implicitly to double after the integer division, so 5 / 2
        /// stores 2.0 and -5 / 2 stores -2.0.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Double nullResult = Result.NullValue.DoubleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Same as the double overload but with float results. The int quotient converts exactly,
        /// since its magnitude never exceeds 32768.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Single nullResult = Result.NullValue.SingleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Overrides ProcessBlock instead of Combine but has the same body pattern. The int
        /// quotient converts exactly to decimal, so 9 / 4 stores 2m.
        /// </summary>
        internal override void ProcessBlock(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int32 null2 = allowNull2 ? Operands[1].NullValue.Int32Value : 0;

                Decimal nullResult = Result.NullValue.DecimalValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Divides two shorts. C# promotes both to int before dividing, so the quotient is an int
        /// even though both inputs are 16-bit, and it then widens to long.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                // Both sentinels are Int16, since both columns hold short values.
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Int64 nullResult = Result.NullValue.Int64Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // col1[i] / col2[i] is int / int here even though both arrays hold short.
                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Short by short with an int result. Because the division already happens in int, -32768 /
        /// -1 yields 32768 without overflow.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Int32 nullResult = Result.NullValue.Int32Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Short by short narrowed back to short. The int quotient fits except for -32768 / -1,
        /// which wraps to -32768 when overflow checking is off.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Int16 nullResult = Result.NullValue.Int16Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // The cast is required because the promoted int quotient does not convert
                    // implicitly to short.
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The int quotient is narrowed to sbyte, so 300 / 2 = 150 wraps to -106 when overflow
        /// checking is off.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                SByte nullResult = Result.NullValue.SByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// The int quotient is narrowed to byte. -300 / 100 = -3 stores 253, while 510 / 2 = 255 is
        /// stored unchanged.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Byte nullResult = Result.NullValue.ByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }

        }
        internal override void ProcessBlock(short[] col1, short[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Char nullResult = Result.NullValue.CharValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// A double result from int division: 1 / 3 stores 0.0, since the fraction is dropped
        /// before the conversion.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Double nullResult = Result.NullValue.DoubleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// A float result from int division: -7 / -2 = 3 stores 3f.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Single nullResult = Result.NullValue.SingleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// A decimal result from the int quotient: 32767 / 10 = 3276 stores 3276m.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                Int16 null2 = allowNull2 ? Operands[1].NullValue.Int16Value : (Int16)0;

                Decimal nullResult = Result.NullValue.DecimalValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Divides short by sbyte. Both are promoted to int for the division, and the int quotient
        /// widens implicitly to long, so -32768 / -128 stores 256.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                // The divisor sentinel is an SByte. The comparison with col2[i] promotes both
                // sides to int, so it matches only the exact sentinel value.
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Int64 nullResult = Result.NullValue.Int64Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // The int quotient converts implicitly to long, so no cast appears.
                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// An int result from short / sbyte. The divisor's smallest nonzero magnitude is 1, so
        /// quotients stay within -32768 to 32768.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Int32 nullResult = Result.NullValue.Int32Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// Narrowed to short. 1000 / -3 = -333 fits, while -32768 / -1 = 32768 wraps to -32768
        /// without overflow checking.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Int16 nullResult = Result.NullValue.Int16Value;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Narrowed to sbyte, so 1000 / 4 = 250 wraps to -6 when overflow checking is off.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                SByte nullResult = Result.NullValue.SByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Narrowed to byte. 1000 / 4 = 250 is stored unchanged, while 1000 / -4 = -250 stores 6
        /// without overflow checking.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Byte nullResult = Result.NullValue.ByteValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// Cast to char. 72 / 1 stores 'H', and negative quotients wrap to code units at the top of
        /// the 16-bit range.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Char nullResult = Result.NullValue.CharValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    // The cast applies to the int quotient, so the row's value is decided before
                    // any char conversion.
                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = (Char)(col1[i] / col2[i]);
                }
            }

        }
        /// <summary>
        /// A double result: 10 / -4 = -2 after truncation toward zero, stored as -2.0.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Double nullResult = Result.NullValue.DoubleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
        /// <summary>
        /// A float result. Every row is divided as integers, so 3 / 4 stores 0f, and the conversion
        /// to float is exact for every possible quotient.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (CheckNulls)
            {
                bool allowNull1 = Operands[0].AllowNull;
                bool allowNull2 = Operands[1].AllowNull;
                Int16 null1 = allowNull1 ? Operands[0].NullValue.Int16Value : (Int16)0;
                SByte null2 = allowNull2 ? Operands[1].NullValue.SByteValue : (SByte)0;

                Single nullResult = Result.NullValue.SingleValue;
                
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    if ((allowNull1 && null1 == col1[i]) || (allowNull2 && null2 == col2[i]))
                    {
                        res[i] = nullResult;
                        continue;
                    }

                    res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Without CheckNulls, a zero sbyte in col2 throws DivideByZeroException here, just
                // as an unmatched zero does in the sentinel loop.
                for (int i = 0; i < count && !Cancelled; i++)
                {
                    res[i] = col1[i] / col2[i];
                }
            }

        }
    }
}
