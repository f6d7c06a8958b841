/*
 * Divides an Int32 column by a second column of Int32, Int16, SByte, Byte or Char, row by row, and
 * writes each quotient into a result array of a chosen numeric or Char type; each Apply overload
 * covers one pairing of divisor and result types. Every overload follows one path. When the
 * inherited hasNulls flag is set, it reads from fixedArgs which operands allow nulls and their
 * in-band null sentinels, and reads the result sentinel from resultArg. It then writes that result
 * sentinel for any row where an operand matches its sentinel and divides the other rows. When
 * hasNulls is clear, it divides every row without checks. Every loop stops once the inherited
 * cancel flag is true, so this call does not write the remaining result slots. The division is
 * always C# integer division on int, so the fraction is dropped before the quotient is widened or
 * narrowed into the result type.
 */
using System;

namespace C1.DataEngine
{
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Int32 by Int32 into Decimal. Both operands are int, so the quotient is truncated toward
        /// zero before the implicit conversion to Decimal: 7 over 2 gives 3, stored as 3m, and -7
        /// over 2 gives -3m. A zero divisor on a row that is divided throws DivideByZeroException,
        /// and this call writes no later rows.
        /// </summary>
        internal override void Apply(Int32[] col1, Int32[] col2, Decimal[] res, Int32 count)
        {
            // hasNulls chooses between the sentinel-checking loop and the plain loop below, which
            // skips the per-row comparisons.
            if (hasNulls)
            {
                // fixedArgs[0] is tested against col1 and fixedArgs[1] against col2; AllowNull
                // decides whether that operand's values are compared with a sentinel at all.
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                // A sentinel is read from NullValue only for a nullable operand. The 0 used
                // otherwise is never compared, because the && in the row test is already false
                // before the comparison is reached.
                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int32 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int32Value : 0;

                // The result sentinel is read on this path regardless of the two AllowNull flags.
                Decimal nullValueRes = resultArg.NullValue.DecimalValue;

                // Rows 0 to count-1 are processed. A count larger than the shortest of col1, col2
                // and res throws IndexOutOfRangeException at the first index past it, and a count
                // of zero or less writes nothing.
                for (int i = 0; i < count; i++)
                {
                    // cancel is checked before each row, so cancellation takes effect between
                    // rows; res keeps whatever it held from index i onward.
                    if (cancel) break;

                    // A row is null when either nullable operand equals its sentinel, and the
                    // division is then skipped. For example, if col2 allows nulls with sentinel 0,
                    // a 0 in col2 yields the result sentinel instead of a DivideByZeroException.
                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Without the null path, every row is divided as an ordinary value, including a
                // value that equals a column's sentinel. Testing cancel in the loop condition has
                // the same effect as the break in the checked loop.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Int16 into Int64. The quotient is computed as int and then widened without
        /// loss: 1000000 over 3 stores 333333. Int32.MinValue over -1 overflows int before the
        /// widening, and C# leaves it to the implementation whether an ArithmeticException is
        /// thrown there, so the wider result type does not extend the range of the division.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Int64[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                // The Int16 sentinel and each Int16 element are both promoted to int for the
                // comparison, so the match is exact; (Int16)0 is only a placeholder for a column
                // without nulls.
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Int64 nullValueRes = resultArg.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    // col1 is compared first; when it matches, || short-circuits and col2 is not
                    // compared for that row.
                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Because cancel is tested before the first row, a flag that is already set leaves
                // res entirely unwritten; the checked loop behaves the same through its break at i
                // = 0.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Int16 into Int32. The int quotient is stored as is, so this overload differs
        /// from the Int64 one only in its result array and sentinel type. 9 over -4 gives -2, since
        /// integer division truncates toward zero.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Int32[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Int32 nullValueRes = resultArg.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Int16 into Int16. The int quotient is narrowed by an explicit cast. In an
        /// unchecked context only its low 16 bits are kept, so 70000 over 1 stores 4464, while
        /// quotients from -32768 to 32767 are stored unchanged; in a checked context the same case
        /// throws OverflowException.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Int16[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                // The Int16 result sentinel is written as read; it does not pass through the
                // narrowing cast used for quotients.
                Int16 nullValueRes = resultArg.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                // The same narrowing applies here. With no sentinel check, a row whose values
                // equal the sentinels is still divided and cast.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Int16)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Int16 into SByte. When unchecked, the cast keeps the low 8 bits of the int
        /// quotient: 200 over 1 stores -56, and 300 over 2 gives 150, stored as -106.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, SByte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                SByte nullValueRes = resultArg.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (SByte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Int16 into Byte. When unchecked, the cast keeps the low 8 bits, so a negative
        /// quotient wraps: -10 over 3 gives -3, stored as 253. Quotients from 0 to 255 are stored
        /// unchanged.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Byte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Byte nullValueRes = resultArg.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Int16 into Char. The int quotient becomes a UTF-16 code unit through an
        /// explicit cast that keeps the low 16 bits when unchecked: 131 over 2 gives 65, stored as
        /// U+0041, and -1 over 1 gives U+FFFF.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Char[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                // The Char sentinel comes from resultArg.NullValue.CharValue and is written
                // without conversion.
                Char nullValueRes = resultArg.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Int16 into Double. The division is still integer division done before the
        /// implicit conversion: 1 over 2 gives 0, stored as 0.0, not 0.5. Every int converts to
        /// Double exactly, so the stored value equals the truncated quotient.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Double[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Double nullValueRes = resultArg.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Each Double written here is a whole number, since the quotient is truncated
                // first.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Int16 into Single. The truncated int quotient is converted to float, which
        /// holds integers exactly only up to 2^24 in magnitude: 16777217 over 1 is stored as
        /// 16777216.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Single[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Single nullValueRes = resultArg.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Int16 into Decimal. The truncated int quotient converts exactly to Decimal, so
        /// 10 over 4 stores 2m.
        /// </summary>
        internal override void Apply(Int32[] col1, Int16[] col2, Decimal[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Int16 nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.Int16Value : (Int16)0;

                Decimal nullValueRes = resultArg.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    // A col1 value equal to its sentinel yields the result sentinel even when col2
                    // holds zero, because the division is never reached.
                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Here a zero in col2 throws DivideByZeroException and ends the loop; rows already
                // written keep their quotients.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by SByte into Int64. The signed byte divisor lies in -128..127 and is promoted to
        /// int. A divisor of -1 negates col1, so only Int32.MinValue over -1 leaves the int range,
        /// and that happens before the widening to Int64.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Int64[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                // (SByte)0 fills the sentinel slot for a non-nullable col2. A nullable col2 uses
                // its SByteValue, compared as an int after promotion.
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Int64 nullValueRes = resultArg.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by SByte into Int32, stored without conversion: 1000 over -7 gives -142.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Int32[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Int32 nullValueRes = resultArg.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by SByte into Int16. A divisor of small magnitude lets the quotient exceed Int16:
        /// 40000 over -1 gives -40000, which an unchecked cast stores as 25536.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Int16[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                // Read once before the loop; every null row in this call receives this same value.
                Int16 nullValueRes = resultArg.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Int16)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by SByte into SByte. Even with an SByte divisor, the quotient can need the full
        /// int range, so the narrowing cast matters: 1000 over 2 gives 500, kept as -12 when
        /// unchecked.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, SByte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                SByte nullValueRes = resultArg.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (SByte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by SByte into Byte. A negative divisor with a positive dividend gives a negative
        /// quotient, which wraps in an unchecked cast: 10 over -1 gives -10, stored as 246.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Byte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Byte nullValueRes = resultArg.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by SByte into Char via an explicit cast of the int quotient. 65 over 1 stores
        /// U+0041, and 100000 over 1 stores U+86A0 when unchecked, since 100000 minus 65536 is
        /// 34464.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Char[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Char nullValueRes = resultArg.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    // For a nullable col1 the comparison is between two ints, so any Int32 value,
                    // negative ones included, can serve as its sentinel.
                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by SByte into Double. The quotient is truncated toward zero before conversion, so
        /// -7 over 2 stores -3.0.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Double[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Double nullValueRes = resultArg.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by SByte into Single. 100000001 over 1 is stored as 100000000 because float cannot
        /// hold that integer exactly; small quotients convert exactly.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Single[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Single nullValueRes = resultArg.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by SByte into Decimal. 100 over -3 gives -33, stored as -33m.
        /// </summary>
        internal override void Apply(Int32[] col1, SByte[] col2, Decimal[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                SByte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.SByteValue : (SByte)0;

                Decimal nullValueRes = resultArg.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // In this loop a divisor equal to a col2 sentinel is divided like any other value.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Byte into Int64. A Byte divisor is 0..255, so it is never negative and
        /// Int32.MinValue over -1 cannot occur. Zero is the only divisor that throws, and the sign
        /// of each quotient follows col1: -9 over 2 gives -4.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Int64[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                // (Byte)0 is the placeholder when col2 has no nulls. With AllowNull set and a Byte
                // sentinel of 0, every zero divisor becomes a null row instead of an exception.
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Int64 nullValueRes = resultArg.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // Any zero byte in col2 throws here, since no sentinel check comes before the
                // division.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Byte into Int32. With a positive divisor, the quotient's magnitude never
        /// exceeds col1's, so it always fits.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Int32[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Int32 nullValueRes = resultArg.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Byte into Int16. Dividing by at most 255 still leaves quotients far outside
        /// Int16 for large col1: 10000000 over 100 gives 100000, which an unchecked cast stores as
        /// -31072.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Int16[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Int16 nullValueRes = resultArg.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Int16)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Byte into SByte. Quotients from -128 to 127 are stored unchanged and others
        /// wrap when unchecked, so 255 over 1 stores -1.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, SByte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                SByte nullValueRes = resultArg.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (SByte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Byte into Byte. Even with both narrow types involved the quotient is an int, so
        /// 256 over 1 stores 0 when unchecked.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Byte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Byte nullValueRes = resultArg.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Byte into Char. The quotient becomes a UTF-16 code unit, so 130 over 2 stores
        /// U+0041; a negative col1 gives a negative quotient, which wraps to a high code unit when
        /// unchecked.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Char[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Char nullValueRes = resultArg.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Byte into Double. 5 over 2 stores 2.0, because the division finishes in int
        /// arithmetic before the conversion.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Double[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Double nullValueRes = resultArg.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Byte into Single. 3 over 4 stores 0f, and the quotient converts exactly when
        /// its magnitude is at most 16777216.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Single[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Single nullValueRes = resultArg.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Byte into Decimal. The truncated quotient converts exactly, so Int32.MaxValue
        /// over 2 stores 1073741823m.
        /// </summary>
        internal override void Apply(Int32[] col1, Byte[] col2, Decimal[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Byte nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.ByteValue : (Byte)0;

                Decimal nullValueRes = resultArg.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Char into Int64. The Char divisor is promoted to its code unit value, 0..65535,
        /// so like a Byte divisor it is never negative. U+0000 as a divisor on a row that is
        /// divided throws DivideByZeroException.
        /// </summary>
        internal override void Apply(Int32[] col1, Char[] col2, Int64[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                // (Char)0 is the placeholder for a non-nullable col2. A nullable col2 is compared
                // with its CharValue by code unit.
                Char nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.CharValue : (Char)0;

                Int64 nullValueRes = resultArg.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Char into Int32. 1000 over U+0041 gives 15, since U+0041 divides as 65.
        /// </summary>
        internal override void Apply(Int32[] col1, Char[] col2, Int32[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Char nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.CharValue : (Char)0;

                Int32 nullValueRes = resultArg.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = col1[i] / col2[i];
                }
            }
            else
            {
                // A Char divisor above 32767 is still positive, because it is promoted as an
                // unsigned code unit: -100000 over U+FFFF gives -1.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = col1[i] / col2[i];
            }
        }

        /// <summary>
        /// Int32 by Char into Int16. A divisor of U+0001 passes col1 through, so values outside
        /// -32768..32767 wrap when unchecked: 40000 stores -25536.
        /// </summary>
        internal override void Apply(Int32[] col1, Char[] col2, Int16[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Char nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.CharValue : (Char)0;

                Int16 nullValueRes = resultArg.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Int16)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Int16)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Char into SByte. 1000 over U+0004 gives 250, stored as -6 when unchecked.
        /// </summary>
        internal override void Apply(Int32[] col1, Char[] col2, SByte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Char nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.CharValue : (Char)0;

                SByte nullValueRes = resultArg.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (SByte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (SByte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Int32 by Char into Byte. When unchecked, the quotient keeps its low 8 bits, so 600 over
        /// U+0002 gives 300 and stores 44, while quotients 0..255 are unchanged.
        /// </summary>
        internal override void Apply(Int32[] col1, Char[] col2, Byte[] res, Int32 count)
        {
            if (hasNulls)
            {
                bool nullableCol1 = fixedArgs[0].AllowNull;
                bool nullableCol2 = fixedArgs[1].AllowNull;

                Int32 nullValueCol1 = nullableCol1 ? fixedArgs[0].NullValue.Int32Value : 0;
                Char nullValueCol2 = nullableCol2 ? fixedArgs[1].NullValue.CharValue : (Char)0;

                Byte nullValueRes = resultArg.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (cancel) break;

                    if ((nullableCol1 && nullValueCol1 == col1[i]) ||
                        (nullableCol2 && nullValueCol2 == col2[i]))
                    {
                        res[i] = nullValueRes;
                    }
                    else
                        res[i] = (Byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                // This loop writes every row up to count, or until cancel is set, and never writes
                // a sentinel.
                for (int i = 0; i < count && !cancel; i++)
                    res[i] = (Byte)(col1[i] / col2[i]);
            }
        }
    }
}
