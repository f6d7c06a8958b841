/*
 * Adds a column of 64-bit integers element by element to a second column holding sbyte, byte,
 * char, double or float values. Each overload writes the sums into one result element type. Every
 * overload walks indexes 0 to count-1 and stores the sum for each pair, converted to the result
 * type, at the same index of res. When _conditionSet is true, each argument whose AllowNull is set
 * is compared with its NullValue sentinel, and a match in either input stores the result's
 * NullValue instead of a sum. Each iteration first reads _interrupt, and a set flag ends the call
 * at once, leaving the remaining elements of res as they were.
 */
namespace C1.DataEngine
{
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// The sbyte widens to long and the addition is done in long. The long sum then converts
        /// implicitly to double, which rounds magnitudes above 2^53; for example, 9007199254740993
        /// + 0 is stored as 9007199254740992. The col1, col2 and res arrays must each hold at least
        /// count elements, or indexing throws IndexOutOfRangeException. A count of zero or less
        /// writes nothing.
        /// </summary>
        internal override void Op(long[] col1,
                           sbyte[] col2,
                           double[] res,
                           int count)
        {
            // Sentinel comparisons happen only on this branch. The else branch adds every pair,
            // including pairs whose values equal a sentinel.
            if (_conditionSet)
            {
                // When an argument does not allow nulls, its val is set to zero but never
                // compared, because the && in the loop short-circuits on the false check flag.
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                sbyte val2 = check2 ? _arguments[1].NullValue.SByteValue : (sbyte)0;
                // The result sentinel is read once before the loop, so every null row in this call
                // receives the same value.
                double unconditionallyNull = _result.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    // The flag is polled before each element. Returning here leaves res[i] and
                    // every later entry holding whatever it held before the call.
                    if (_interrupt) return;
                    // A row is null when either argument allows nulls and its value equals that
                    // argument's sentinel. For example, with AllowNull true on the left and a
                    // sentinel of -1, col1[i] = -1 stores unconditionallyNull whatever col2[i]
                    // holds.
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                // This path makes no sentinel comparisons, so a sentinel value in an input is
                // added like any other number.
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Same flow as the double overload, but the long sum converts implicitly to float, which
        /// keeps only 24 significand bits. For example, 16777217 + 0 is stored as 16777216.
        /// </summary>
        internal override void Op(long[] col1,
                           sbyte[] col2,
                           float[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                sbyte val2 = check2 ? _arguments[1].NullValue.SByteValue : (sbyte)0;
                // The result sentinel is read as a float because res is float[]; it is written as
                // is, with no conversion.
                float unconditionallyNull = _result.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // With check2 true and a right sentinel of -128, col2[i] = -128 selects the
                    // result sentinel even when col1[i] is an ordinary value.
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // The long sum is rounded to the nearest float on assignment.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Here the long sum converts to decimal exactly, so no rounding occurs. For example,
        /// 9223372036854775802 + 5 is stored as 9223372036854775807m.
        /// </summary>
        internal override void Op(long[] col1,
                           sbyte[] col2,
                           decimal[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                sbyte val2 = check2 ? _arguments[1].NullValue.SByteValue : (sbyte)0;
                // The decimal sentinel is taken from the result's NullValue and copied into each
                // null row.
                decimal unconditionallyNull = _result.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // The long-to-decimal conversion is implicit and exact for every long value.
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        /// <summary>
        /// The byte widens to long and the sum stays long, so no narrowing is done. This line has
        /// no unchecked, so a sum beyond the long range follows the compilation's overflow-checking
        /// setting.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           long[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                // The byte sentinel is compared against col2[i] only when the second argument
                // allows nulls.
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                long unconditionallyNull = _result.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // Either sentinel match alone is enough to produce a null; both inputs need
                    // not be null.
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // Without sentinel checks, every index up to count is written unless
                    // _interrupt is raised.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The long sum is narrowed to int inside unchecked, so only its low 32 bits are kept and
        /// no OverflowException is raised. For example, 2147483647 + 1 is stored as -2147483648.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           int[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                int unconditionallyNull = _result.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // unchecked covers both the addition and the cast, so the result wraps
                        // even when the project enables overflow checking.
                        res[i] = unchecked((int)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((int)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Narrows the long sum to its low 16 bits. For example, 40000 + 0 is stored as -25536, and
        /// 32767 + 1 as -32768.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           short[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                short unconditionallyNull = _result.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The wrap is silent; out-of-range sums are stored modulo 65536, read as
                        // signed values.
                        res[i] = unchecked((short)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((short)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps the low 8 bits of the sum, read as signed. For example, 100 + 100 = 200 is stored
        /// as -56, and -1 + 0 stays -1.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           sbyte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                sbyte unconditionallyNull = _result.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Any long sum is accepted; values outside -128..127 wrap rather than
                        // throw.
                        res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Keeps the low 8 bits of the sum, read as unsigned. For example, 250 + 10 = 260 is stored
        /// as 4, and -1 + 0 as 255.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           byte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                byte unconditionallyNull = _result.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A negative long sum wraps into 0..255 here instead of raising an error.
                        res[i] = unchecked((byte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((byte)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The sum is truncated to 16 bits and stored as a UTF-16 code unit. For example, 65 + 1
        /// gives 'B', and 65536 + 65 also gives 'A', because 65601 modulo 65536 is 65.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           char[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                // The char sentinel from the result is written into null rows in place of a
                // computed code unit.
                char unconditionallyNull = _result.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = unchecked((char)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // The char cast has the same 16-bit wrap as on the conditional path.
                    res[i] = unchecked((char)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The byte widens to long and the long sum converts to double. Sums above 2^53 in
        /// magnitude lose their lowest bits, as in the sbyte-to-double overload.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           double[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                // The result sentinel is a double, independent of the byte and long sentinels used
                // for the comparisons.
                double unconditionallyNull = _result.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The long sum converts implicitly to float. Beyond 2^24 neighbouring integers collapse;
        /// for example, 16777216 + 1 is stored as 16777216.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           float[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                float unconditionallyNull = _result.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Rounding to float happens after the exact long addition, so only the
                        // final value is rounded.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Every long sum fits in decimal, so each stored value equals the integer sum exactly.
        /// </summary>
        internal override void Op(long[] col1,
                           byte[] col2,
                           decimal[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                byte val2 = check2 ? _arguments[1].NullValue.ByteValue : (byte)0;
                decimal unconditionallyNull = _result.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The sum is computed in long and then widened implicitly to decimal.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        /// <summary>
        /// The char converts to its code-unit value, 0 to 65535, before the long addition. For
        /// example, 10 + 'A' (65) gives 75.
        /// </summary>
        internal override void Op(long[] col1,
                           char[] col2,
                           long[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                // The char sentinel is compared by code-unit value against each col2 element.
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                long unconditionallyNull = _result.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // Only the input columns are compared with their sentinels; a computed sum
                    // that equals the result sentinel is still stored as a sum.
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        internal override void Op(long[] col1,
                           char[] col2,
                           int[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                int unconditionallyNull = _result.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The truncation wraps silently instead of throwing.
                        res[i] = unchecked((int)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((int)(col1[i] + col2[i]));
                }
            }
        }

        internal override void Op(long[] col1,
                           char[] col2,
                           short[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                short unconditionallyNull = _result.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Because char values reach 65535, this narrowing wraps even when col1[i]
                        // is zero.
                        res[i] = unchecked((short)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((short)(col1[i] + col2[i]));
                }
            }
        }

        internal override void Op(long[] col1,
                           char[] col2,
                           sbyte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                sbyte unconditionallyNull = _result.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Any code unit above 127 wraps when col1[i] is zero.
                        res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                }
            }
        }

        internal override void Op(long[] col1,
                           char[] col2,
                           byte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                byte unconditionallyNull = _result.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Wraps modulo 256 without an OverflowException.
                        res[i] = unchecked((byte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((byte)(col1[i] + col2[i]));
                }
            }
        }

        internal override void Op(long[] col1,
                           char[] col2,
                           char[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                char unconditionallyNull = _result.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The cast keeps the low 16 bits of the long sum.
                        res[i] = unchecked((char)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((char)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The char value and the long are added as longs, and the sum converts implicitly to
        /// double.
        /// </summary>
        internal override void Op(long[] col1,
                           char[] col2,
                           double[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                double unconditionallyNull = _result.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Values above 2^53 in magnitude are rounded on the conversion to double.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The long sum converts implicitly to float, so sums above 2^24 are rounded to the nearest
        /// representable float.
        /// </summary>
        internal override void Op(long[] col1,
                           char[] col2,
                           float[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                float unconditionallyNull = _result.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Rounding applies to the whole long sum, not to each operand.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The long sum widens to decimal exactly; no value can overflow decimal here.
        /// </summary>
        internal override void Op(long[] col1,
                           char[] col2,
                           decimal[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                char val2 = check2 ? _arguments[1].NullValue.CharValue : (char)0;
                decimal unconditionallyNull = _result.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The char counts as its numeric code unit in the sum stored as decimal.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }
        /// <summary>
        /// The long is converted to double before adding, so the sum is a double; the long cast
        /// then truncates toward zero. For example, 3 + 2.9 = 5.9 gives 5, and 3 + -5.9 = -2.9
        /// gives -2. Under unchecked, a NaN, an infinity or a sum outside the long range yields an
        /// unspecified value rather than an exception.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           long[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                // The double sentinel is compared with ==, so a sentinel of 0.0 also matches -0.0
                // in col2.
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                long unconditionallyNull = _result.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A long above 2^53 can already lose low bits when it is converted to
                        // double for the addition, before the truncation.
                        res[i] = unchecked((long)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((long)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero and then stored as int. For example, 1 + 0.99 =
        /// 1.99 gives 1, and 0 + -0.5 gives 0.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           int[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                int unconditionallyNull = _result.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A sum outside the int range does not wrap into a defined value, because
                        // the language leaves an out-of-range double-to-int result unspecified in
                        // unchecked context.
                        res[i] = unchecked((int)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((int)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The double sum is truncated toward zero and stored as short. For example, 100 + 0.5
        /// gives 100, and -3 + -0.7 gives -3.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           short[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                short unconditionallyNull = _result.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Unlike the integer overloads, this cast does not keep low bits: a double
                        // outside the short range gives an unspecified value.
                        res[i] = unchecked((short)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((short)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Truncates the double sum toward zero into sbyte. For example, -1 + -0.5 = -1.5 gives -1,
        /// and 100 + 27.9 gives 127.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           sbyte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                sbyte unconditionallyNull = _result.NullValue.SByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Sums outside -128..127 give an unspecified value rather than a wrapped
                        // one.
                        res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((sbyte)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Truncates the double sum toward zero into byte. For example, 0 + 255.9 gives 255, and 0
        /// + -0.9 gives 0 because truncation yields zero.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           byte[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                byte unconditionallyNull = _result.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A sum of -1.0 or lower, or of 256.0 or higher, is outside the byte range
                        // and gives an unspecified value.
                        res[i] = unchecked((byte)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((byte)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Truncates the double sum toward zero into a UTF-16 code unit. For example, 65 + 0.7 =
        /// 65.7 gives 'A'.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           char[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                char unconditionallyNull = _result.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A sum outside 0..65535 gives an unspecified code unit under unchecked.
                        res[i] = unchecked((char)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((char)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// The addition happens in double, so there is no integer overflow. A long above 2^53 loses
        /// low bits on conversion; for example, 9007199254740993 + 0.0 gives 9007199254740992.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           double[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                double unconditionallyNull = _result.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The result is the plain double sum, with no narrowing.
                        res[i] = col1[i] + col2[i];
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// The sum is computed in double and only then rounded to float. Magnitudes beyond float
        /// range become infinity, and small fractions may lose digits.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           float[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                float unconditionallyNull = _result.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // This explicit cast is needed because double does not convert implicitly
                        // to float.
                        res[i] = (float)(col1[i] + col2[i]);
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException when the sum is NaN,
        /// infinite or too large for decimal. Such an exception ends the call partway, leaving
        /// earlier res entries written.
        /// </summary>
        internal override void Op(long[] col1,
                           double[] col2,
                           decimal[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                double val2 = check2 ? _arguments[1].NullValue.DoubleValue : (double)0;
                decimal unconditionallyNull = _result.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // The conversion goes through the double sum, so digits the double could
                        // not hold are not recovered in the decimal.
                        res[i] = (decimal)(col1[i] + col2[i]);
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The long is converted to float before adding, so the sum is a float with 24 significand
        /// bits. For example, 16777217 + 0f becomes 16777216f before it is truncated to 16777216.
        /// </summary>
        internal override void Op(long[] col1,
                           float[] col2,
                           long[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                // The float sentinel is compared exactly against each col2 element when the second
                // argument allows nulls.
                float val2 = check2 ? _arguments[1].NullValue.SingleValue : (float)0;
                long unconditionallyNull = _result.NullValue.Int64Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // Truncation is toward zero. A float sum outside the long range, NaN or
                        // infinity gives an unspecified value because of unchecked.
                        res[i] = unchecked((long)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((long)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Truncates the float sum toward zero into int. For example, 7 + 0.75f gives 7. Because
        /// the sum is a float, large longs have already lost precision: 2147483647 + 0f rounds to
        /// 2147483648f, which is outside the int range.
        /// </summary>
        internal override void Op(long[] col1,
                           float[] col2,
                           int[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                float val2 = check2 ? _arguments[1].NullValue.SingleValue : (float)0;
                int unconditionallyNull = _result.NullValue.Int32Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // An out-of-range float here yields an unspecified int rather than a
                        // wrapped one.
                        res[i] = unchecked((int)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    res[i] = unchecked((int)(col1[i] + col2[i]));
                }
            }
        }

        /// <summary>
        /// Truncates the float sum toward zero into short. For example, -2 + -0.25f gives -2, and
        /// 32767 + 0.5f gives 32767.
        /// </summary>
        internal override void Op(long[] col1,
                           float[] col2,
                           short[] res,
                           int count)
        {
            if (_conditionSet)
            {
                bool check1 = _arguments[0].AllowNull;
                bool check2 = _arguments[1].AllowNull;
                long val1 = check1 ? _arguments[0].NullValue.Int64Value : (long)0;
                float val2 = check2 ? _arguments[1].NullValue.SingleValue : (float)0;
                short unconditionallyNull = _result.NullValue.Int16Value;
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    if (!(check1 && (val1 == col1[i])) && !(check2 && (val2 == col2[i])))
                    {
                        // A sum outside -32768..32767 gives an unspecified short under unchecked;
                        // it is not reduced modulo 65536.
                        res[i] = unchecked((short)(col1[i] + col2[i]));
                    }
                    else
                        res[i] = unconditionallyNull;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_interrupt) return;
                    // This path does the same arithmetic as the conditional branch and stops early
                    // only when _interrupt is set.
                    res[i] = unchecked((short)(col1[i] + col2[i]));
                }
            }
        }
    }
}
