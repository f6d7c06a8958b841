/*
 * Computes the element-wise remainder of a column of short values divided by a second column of
 * long, int, short or sbyte values, and writes each remainder into a result column of one of
 * several numeric types or char. Each Op overload processes the first count entries of the arrays.
 * When the inherited _nullCheck flag is set, it compares every input with the null value of its
 * parameter in _params, and writes the null value of _targetParam instead of a remainder. The
 * inherited _cancel flag is read before every element, so setting it ends the loop and leaves the
 * rest of res untouched. Each remainder follows C#'s %, so it takes the sign of the dividend, and
 * is then cast to the element type of res.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// The overloads differ only in the divisor and result array types, and overload resolution on
    /// the three arrays picks the one that runs. Every overload assumes col1, col2 and res each
    /// hold at least count entries; a shorter array raises IndexOutOfRangeException, and a count of
    /// zero or less writes nothing.
    /// </summary>
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// The short dividend is promoted to long, and the long remainder is cast back to short.
        /// The remainder's magnitude never exceeds the dividend's, so nothing is lost: -7 % 3 gives
        /// -1 and stays -1, and 100 % 1000000000000 gives 100.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_nullCheck)
            {
                // Null markers are read once, before the loop, so each row costs only comparisons.
                // A parameter that disallows null gets a zero marker, but that marker is never
                // compared because the nullCheck flag short-circuits the test.
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.Int16Value;
                // The loop re-reads _cancel before each row, so rows already written keep their
                // remainders when the loop stops early.
                for (var i = 0; i < count && !_cancel; i++)
                {
                    // A row is treated as null if either input equals its parameter's marker, and
                    // then the target's marker is written. The remainder is not computed for such
                    // a row, so a marked divisor is never divided by.
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                // Without null checks, every row is divided. Because this is integer remainder, a
                // zero in col2 raises DivideByZeroException and leaves the remaining rows
                // unwritten.
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The long remainder is narrowed to sbyte, so values outside -128..127 keep only their low
        /// eight bits unless overflow checking is enabled. For example, 300 % 1000 gives 300, which
        /// is stored as 44.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.SByteValue;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is narrowed to byte, so negative remainders wrap in an unchecked context.
        /// For example, -7 % 3 gives -1, which is stored as 255; 5 % 3 gives 2 and is stored
        /// unchanged.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.CByte;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.CChar;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The integer remainder is computed first and only then converted, so 7 % 2 yields 1.0.
        /// This is not a floating-point remainder, so a zero divisor still throws rather than
        /// producing NaN.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                // The target's null marker is read as a double to match the result array.
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.CDouble;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Integer remainder converted to float. Every remainder lies within short's range, so the
        /// float holds it exactly; for example, -32768 % 40000 gives -32768.0f.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.CSingle;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Integer remainder converted to decimal, which is exact for every possible value; for
        /// example, -7 % 3 gives -1m.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int64Value : 0L; var n3 = _targetParam.NullValue.CDecimal;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Against an int divisor, both operands are computed as int and the remainder is widened
        /// to long with its sign kept: -32768 % 10 gives -8, stored as -8L.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                // The divisor's marker is read as Int32Value so that it compares directly with the
                // int elements of col2.
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.Int64Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// No narrowing happens here. The case int.MinValue % -1, which overflows, cannot arise
        /// because the dividend never leaves short's range: -32768 % -1 is computed as int and
        /// gives 0.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.Int32Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is cast to short. Its magnitude is bounded by the short dividend, so
        /// it always fits: 1234 % 100000 gives 1234.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.Int16Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is narrowed to sbyte and wraps outside -128..127 when unchecked: 200 %
        /// 1000 gives 200, which is stored as -56.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.SByteValue;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is narrowed to byte, keeping its low eight bits when unchecked: 513 %
        /// 1000 gives 513, which is stored as 1.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.CByte;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.CChar;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is converted to double after the integer %, so 9 % 4 stores 1.0. A
        /// zero divisor raises DivideByZeroException here too.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.CDouble;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is converted to float; all values in short's range are exact in float.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.CSingle;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is converted to decimal with no rounding; for example, -9 % 4 gives
        /// -1m.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int32Value : 0; var n3 = _targetParam.NullValue.CDecimal;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// C# has no short % short operator, so both columns are promoted to int before the
        /// remainder is taken. The result is widened to long: -9 % 4 gives -1, stored as -1L.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                // Both markers are read as short to match their columns. The comparison promotes
                // them to int, which does not change equality.
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.Int64Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The promoted int remainder is stored as is, so no cast changes the value.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.Int32Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The cast is required because short % short yields int. The value always fits, since its
        /// magnitude never exceeds the dividend's.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.Int16Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is narrowed to sbyte and wraps when unchecked: 130 % 200 gives 130,
        /// which is stored as -126.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.SByteValue;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Narrowing to byte keeps the low eight bits when unchecked: -1 % 2 gives -1, which is
        /// stored as 255.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.CByte;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder becomes a char code unit: 66 % 100 stores 'B'.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.CChar;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Integer remainder converted to double, so 10 % 3 stores 1.0 rather than a floating-point
        /// result.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.CDouble;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Integer remainder converted to float, exact for every short-range value.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.CSingle;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Integer remainder converted to decimal; for example, 17 % 5 gives 2m.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.Int16Value : (short)0L; var n3 = _targetParam.NullValue.CDecimal;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The sbyte divisor is promoted to int along with the dividend, so the remainder's
        /// magnitude is below 128. For example, 1000 % 127 gives 111, stored as 111L.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                // The divisor's marker is read as an sbyte; the comparison against each col2
                // element widens both to int.
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.Int64Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (long)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (long)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// With an sbyte divisor, the int remainder is stored unchanged; -1000 % 127 gives -111.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.Int32Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (int)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (int)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder fits short easily, because its magnitude is below that of the sbyte
        /// divisor.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.Int16Value;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Here narrowing never wraps. The remainder's magnitude is at most one less than the
        /// divisor's, and the divisor's is at most 128, so the result always lies within -127..127.
        /// For example, 32767 % -128 gives 127.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.SByteValue;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Non-negative remainders are at most 127 and fit in a byte, but negative ones wrap when
        /// unchecked: -5 % 7 gives -5, which is stored as 251.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.CByte;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.CChar;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The integer remainder is converted to double, so 1000 % 127 stores 111.0. A zero sbyte
        /// divisor raises DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.CDouble;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (double)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (double)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The integer remainder is converted to float, which is exact because the value lies
        /// within -127..127.
        /// </summary>
        internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_nullCheck)
            {
                var nullCheck1 = _params[0].AllowNull;
                var nullCheck2 = _params[1].AllowNull;
                var n1 = nullCheck1 ? _params[0].NullValue.Int16Value : (short)0L; var n2 = nullCheck2 ? _params[1].NullValue.SByteValue : (sbyte)0; var n3 = _targetParam.NullValue.CSingle;
                for (var i = 0; i < count && !_cancel; i++)
                {
                    if ((nullCheck1 && n1 == col1[i]) || (nullCheck2 && n2 == col2[i])) res[i] = n3;
                    else res[i] = (float)(col1[i] % col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancel; i++)
                {
                    res[i] = (float)(col1[i] % col2[i]);
                }
            }
        }

    }
}
