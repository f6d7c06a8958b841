/*
 * Divides a Char column element by element by an Int16, SByte, Byte or Char column, with one Op
 * overload for each divisor type and result type. Each overload writes the quotient into a result
 * column of that type. Each overload processes the first count rows and checks _interrupt before
 * every row, stopping early when it is set. When _hasNulls is set, the null markers of both
 * operand columns are read once from _colDsc and the result marker from _cspec. Any row where an
 * operand equals its column's marker then receives the result marker instead of a quotient.
 * Operands are promoted to int before dividing, so the quotient is a truncated integer even for
 * Double, Single or Decimal results, and narrower result types receive it through an explicit
 * cast.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Every overload reads _hasNulls, _colDsc, _cspec and _interrupt but sets none of them, so
    /// their values must be in place before Op is called.
    /// </summary>
    internal class DivBinary : BinaryOperation
    {
        #region Math Binary methods

        /// <summary>
        /// Fills res[0..count-1] with col1[j] / col2[j] narrowed to SByte. The arrays must hold at
        /// least count elements, and a count of zero or less leaves res untouched. Example: 'A'
        /// (65) divided by 4 gives 16, while char 200 divided by 1 gives 200, which an unchecked
        /// cast stores as -56.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, SByte[] res, Int32 count)
        {
            // _hasNulls selects between a loop that tests every row against the null markers and a
            // lighter loop that makes no marker tests at all.
            if (_hasNulls)
            {
                // _colDsc[0] describes col1 and _colDsc[1] describes col2; a column whose
                // AllowNull is false is never compared against a marker.
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                // When a column disallows nulls its marker is just default, a placeholder that the
                // short-circuit in the row test never reads.
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                // The result marker comes from _cspec and is read once here rather than on every
                // row.
                SByte nulRes = _cspec.NullValue.SByteValue;

                // Rows at or past count are neither read nor written, so callers can pass buffers
                // longer than the batch.
                for (Int32 j = 0; j < count; j++)
                {
                    // The flag is checked before each row; once it is true the loop ends and
                    // res[j] onward keep whatever they held before the call.
                    if (_interrupt)
                        break;
                    // && binds tighter than ||, so a row counts as null when a nullable col1 holds
                    // its marker or a nullable col2 holds its marker. A null row is never divided,
                    // so if a nullable column two uses 0 as its marker, those rows get nulRes
                    // instead of raising DivideByZeroException.
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        // Both operands promote to int, so the division truncates toward zero
                        // before the cast; a zero divisor that is not a null marker throws
                        // DivideByZeroException.
                        res[j] = (SByte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                // With _hasNulls false no marker comparison is made, so a value equal to a
                // column's null marker is divided like any other value.
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (SByte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Same row loop with a Byte result: the int quotient is cast to Byte, which in an
        /// unchecked context keeps its low eight bits. Char 300 divided by 1 stores 44, while 'A'
        /// (65) divided by 2 stores 32.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Byte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                Byte nulRes = _cspec.NullValue.ByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Byte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Byte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Produces a Char result, the quotient cast back to a code unit: 'd' (100) divided by 10
        /// yields the char with code 10. A negative Int16 divisor gives a negative quotient, which
        /// wraps in an unchecked context, e.g. 100 / -3 = -33 is stored as 65503.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Char[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                Char nulRes = _cspec.NullValue.CharValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Char)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Char)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// The quotient is computed in int and only then widened to Double, so fractions are lost.
        /// 'A' (65) / 2 stores 32.0, not 32.5, and a negative divisor truncates toward zero, so 65
        /// / -2 gives -32.0.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Double[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                Double nulRes = _cspec.NullValue._Double;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        // No cast is written because int converts implicitly to Double, and that
                        // conversion is exact for every quotient these operand ranges can produce.
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// The int quotient is at most 65535 in magnitude, well inside Single's 24-bit significand,
        /// so the conversion to Single is exact. 'A' (65) / 4 stores 16, not 16.25.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Single[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                Single nulRes = _cspec.NullValue._Single;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    // The explicit cast here yields the same value as the implicit conversion used
                    // in the nullable branch.
                    res[j] = (Single)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Converting the truncated int quotient to Decimal is exact, so the stored value is a
        /// whole number: 'd' (100) / 8 stores 12, not 12.5. A zero divisor throws during the int
        /// division, before any Decimal work.
        /// </summary>
        internal override void Op(Char[] col1, Int16[] col2, Decimal[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Int16 nul02 = nullCol2 ? _colDsc[1].NullValue.Int16Value : default(short);
                Decimal nulRes = _cspec.NullValue._Decimal;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Decimal)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Decimal)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// With an SByte divisor col2 may be negative, giving negative quotients. Int64 holds every
        /// possible quotient without a cast, e.g. 'A' (65) / -5 stores -13 and char 65535 / -1
        /// stores -65535.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Int64[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Int64 nulRes = _cspec.NullValue._Int64;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    // col1 is compared with a Char marker and col2 with an SByte marker, so a
                    // column-two marker of -1 matches only rows holding -1.
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// The Int32 result needs no cast: the largest magnitude a char divided by an sbyte can
        /// reach is 65535 (char 65535 / 1 or / -1), far inside Int32's range.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Int32[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Int32 nulRes = _cspec.NullValue._Int32;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Narrowing to Int16 is exact for quotients from -32768 to 32767. Char 40000 / 2 = 20000
        /// fits, while char 40000 / 1 falls outside and is stored as -25536 in an unchecked
        /// context.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Int16[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Int16 nulRes = _cspec.NullValue.Int16Value;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Int16)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Int16)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Both the divisor and the result are SByte. Char 100 / -4 stores -25, but char 1000 / 2 =
        /// 500 exceeds the range, and an unchecked cast keeps its low byte, -12.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, SByte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                SByte nulRes = _cspec.NullValue.SByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (SByte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (SByte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// A negative SByte divisor yields a negative quotient, which the Byte cast wraps in an
        /// unchecked context: 'A' (65) / -1 = -65 is stored as 191.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Byte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Byte nulRes = _cspec.NullValue.ByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Byte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Byte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// The Char result is the quotient read as a code unit. With positive divisors it always
        /// stays within Char's range, e.g. 'z' (122) / 2 gives code 61.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Char[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Char nulRes = _cspec.NullValue.CharValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Char)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Char)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// No fractional result is ever produced: 7 / -2 truncates to -3 in int before widening, so
        /// res holds -3.0.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Double[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Double nulRes = _cspec.NullValue._Double;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Uses the same truncate-then-convert order as the Double overload. An sbyte divisor of
        /// zero still throws, because the division is done in int rather than in floating point.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Single[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Single nulRes = _cspec.NullValue._Single;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Single)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// The Decimal value equals the truncated int quotient with scale zero, e.g. char 99 / -10
        /// stores -9.
        /// </summary>
        internal override void Op(Char[] col1, SByte[] col2, Decimal[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                SByte nul02 = nullCol2 ? _colDsc[1].NullValue.SByteValue : default(sbyte);
                Decimal nulRes = _cspec.NullValue._Decimal;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Decimal)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Decimal)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Byte divisors range from 0 to 255, so every quotient is non-negative and no larger than
        /// the char value. Int64 stores it unchanged, e.g. char 1000 / 3 gives 333.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Int64[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Int64 nulRes = _cspec.NullValue._Int64;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Same as the Int64 overload but storing Int32. With a Byte divisor the quotient lies
        /// between 0 and 65535, so nothing is lost.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Int32[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Int32 nulRes = _cspec.NullValue._Int32;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Quotients above 32767 occur only when the divisor is 1, since 65535 / 2 = 32767. Char
        /// 50000 / 1 is stored as -15536 in an unchecked context.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Int16[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Int16 nulRes = _cspec.NullValue.Int16Value;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Int16)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Int16)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Quotients above 127 wrap under an unchecked cast: char 300 / 2 = 150 is stored as -106,
        /// while 'd' (100) / 1 fits and stores 100.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, SByte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                SByte nulRes = _cspec.NullValue.SByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (SByte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (SByte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// With two unsigned operands the quotient is never negative, so only values above 255 lose
        /// bits. Char 600 / 2 = 300 is stored as 44 in an unchecked context, and a dividend below
        /// 256 always fits.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Byte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Byte nulRes = _cspec.NullValue.ByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Byte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Byte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// A Char result from a Byte divisor always fits, because the quotient is non-negative and
        /// never exceeds the dividend, e.g. 'A' (65) / 5 gives code 13.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Char[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Char nulRes = _cspec.NullValue.CharValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Char)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Char)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// 'A' (65) / 10 stores 6.0: the division happens in int, so the fraction is dropped before
        /// the value reaches Double.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Double[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Double nulRes = _cspec.NullValue._Double;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Both loops assign the int quotient through an implicit conversion to Single, which is
        /// exact for the 0 to 65535 range a Byte divisor can produce.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Single[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Single nulRes = _cspec.NullValue._Single;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// A zero byte in col2 that is not a nullable column's marker throws DivideByZeroException
        /// from the int division. Otherwise the whole-number quotient is stored, e.g. 'd' (100) / 7
        /// gives 14.
        /// </summary>
        internal override void Op(Char[] col1, Byte[] col2, Decimal[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Byte nul02 = nullCol2 ? _colDsc[1].NullValue.ByteValue : default(Byte);
                Decimal nulRes = _cspec.NullValue._Decimal;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Decimal)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Decimal)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Both operands are Char, so the quotient lies between 0 and 65535. 'z' (122) / 'A' (65)
        /// gives 1, and any dividend smaller than its divisor gives 0.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Int64[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                // Both markers are Char here, so the row test compares code units of the same
                // type.
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Int64 nulRes = _cspec.NullValue._Int64;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Stores the same Char-by-Char quotient as Int32. A divisor with code 0 throws unless
        /// _hasNulls is set, column two allows nulls and its marker is that same value.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Int32[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Int32 nulRes = _cspec.NullValue._Int32;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// Only quotients above 32767 wrap, which requires a divisor with code 1. 'd' (100) / '2'
        /// (50) stores 2.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Int16[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Int16 nulRes = _cspec.NullValue.Int16Value;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Int16)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Int16)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Char 1000 divided by a char with code 5 gives 200, which an unchecked SByte cast stores
        /// as -56. 'z' (122) / 'A' (65) gives 1 and fits.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, SByte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                SByte nulRes = _cspec.NullValue.SByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (SByte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (SByte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Byte keeps quotients from 0 to 255 as computed. Char 1000 divided by a char with code 2
        /// gives 500, which is stored as 244 in an unchecked context.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Byte[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Byte nulRes = _cspec.NullValue.ByteValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Byte)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Byte)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// Char in, Char out: the quotient of two code units can never exceed the dividend, so the
        /// cast never wraps. 'z' (122) / 'A' (65) yields the character with code 1.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Char[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Char nulRes = _cspec.NullValue.CharValue;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Char)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Char)(col1[j] / col2[j]);
                }
            }
        }
        /// <summary>
        /// The two chars divide as ints, so 'A' (65) / 'B' (66) stores 0.0 rather than a fraction.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Double[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Double nulRes = _cspec.NullValue._Double;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// As in the Double overload the fraction is lost: 'd' (100) / '!' (33) stores 3.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Single[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Single nulRes = _cspec.NullValue._Single;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = col1[j] / col2[j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = col1[j] / col2[j];
                }
            }
        }
        /// <summary>
        /// A Char divisor with code 0 throws before the Decimal conversion is reached. Any other
        /// divisor gives a whole-number Decimal, such as 'z' (122) / '(' (40) = 3.
        /// </summary>
        internal override void Op(Char[] col1, Char[] col2, Decimal[] res, Int32 count)
        {
            if (_hasNulls)
            {
                bool nullCol1 = _colDsc[0].AllowNull;
                bool nullCol2 = _colDsc[1].AllowNull;
                Char nul01 = nullCol1 ? _colDsc[0].NullValue.CharValue : default(char);
                Char nul02 = nullCol2 ? _colDsc[1].NullValue.CharValue : default(char);
                Decimal nulRes = _cspec.NullValue._Decimal;

                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    if (nullCol1 && nul01 == col1[j] || nullCol2 && nul02 == col2[j])
                    {
                        res[j] = nulRes;
                    }
                    else
                    {
                        res[j] = (Decimal)(col1[j] / col2[j]);
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j < count; j++)
                {
                    if (_interrupt)
                        break;
                    res[j] = (Decimal)(col1[j] / col2[j]);
                }
            }
        }

        #endregion
    }
}
