/*
 * Element-wise addition kernels for a columnar engine: each overload adds two input arrays
 * position by position and writes the sum, converted to the result array's element type, into res
 * for positions 0 through count-1. The overloads pair an int left operand with char, double, float
 * or decimal right operands, and a short left operand with long or int right operands, each with
 * one or more result types. Every overload runs one of two loops. When the inherited _allowNull
 * flag is set, it reads per-column null sentinels from _columns[0], _columns[1] and _resultColumn,
 * and writes the result sentinel wherever either input holds its column's sentinel. Otherwise it
 * adds with no checks. The caller picks an overload through the static array types it passes, and
 * must supply arrays of at least count elements.
 */
namespace C1.DataEngine
{
    using System.Reflection;
    using C1.DataEngine.API;

    /// <summary>
    /// Addition operation whose Op overrides all share one shape: read the null flags and sentinels
    /// once, before the loop, then run a loop with no per-row lookups. All state it reads comes
    /// from fields inherited from BinaryOperation: _allowNull, the two input column descriptors in
    /// _columns, and _resultColumn. The overloads differ only in element types and in where the
    /// conversions happen, and that decides the rounding, truncation and wrapping of each result.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    class AdditionBinary : BinaryOperation
    {

        /// <summary>
        /// Adds an int column to a char column into bytes. The char is promoted to int, so the sum
        /// is an int before the narrowing cast, and in an unchecked context only its low 8 bits
        /// survive. For example 300 + 'A' (65) = 365, which is stored as 109.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            // Testing _allowNull once, outside the loop, keeps that branch out of the per-element
            // work. When it is false, no sentinel is ever consulted, even if a column's own
            // AllowNull is true.
            if (_allowNull)
            {
                // Each input can allow nulls on its own. If a column's flag is false, the
                // short-circuit && in the row test skips its comparison, so its sentinel never
                // matters.
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                // The default(int) and default(char) placeholders are never compared, because
                // col1con and col2con guard every use of these values in the loop.
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.charValue : default(char);
                // The result sentinel is read whatever the input flags are; its byteValue is what
                // every null row receives.
                var resValue = _resultColumn.NullValue.byteValue;
                // The loop is bounded by count, not by any array's Length. An input or result
                // array shorter than count throws IndexOutOfRangeException partway through, and
                // the positions before it have already been written.
                for (int i = 0; i < count; i++)
                {
                    // A row is null if either operand equals its column's sentinel. For that row
                    // the sum is skipped and resValue is stored. If the left column is null at a
                    // row, the right column is not compared at all. For example, with a left
                    // sentinel of -1, the row (-1, 'x') stores resValue.
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    // Unchecked path: the int sum is truncated to a byte for every index, exactly
                    // as in the null-aware loop. A count of zero or less writes nothing.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Adds int to char into a char column. The int sum becomes a 16-bit UTF-16 code unit,
        /// keeping its low 16 bits in an unchecked context. For example 1 + 'A' gives 'B', -1 + 'A'
        /// gives '@', and 65536 + 'A' gives 'A'.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.charValue : default(char);
                // Null rows receive the charValue field of the result sentinel. This field must
                // match the char element type of res.
                var resValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The addition happens in int and is widened only afterwards, so an int overflow is
        /// already present when the sum converts. In an unchecked context, int.MaxValue + 'A' wraps
        /// to a negative int, and that negative number becomes the double. Any int converts to
        /// double exactly.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.charValue : default(char);
                var resValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The int sum converts to float, which has a 24-bit significand. Sums beyond 16,777,216 in
        /// magnitude can round: 16,777,216 + (char)1 = 16,777,217 is stored as 16,777,216f.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.charValue : default(char);
                var resValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Conversion from int to decimal is exact, so the stored value equals the int sum,
        /// including any wrap that occurred in the int addition.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.charValue : default(char);
                var resValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The int operand is promoted to double, so the sum is a double, and the cast to long
        /// truncates toward zero. For example 3 + 2.7 = 5.7 gives 5, and -3 + -2.7 = -5.7 gives -5.
        /// In an unchecked context, a double sum outside the long range, or NaN, has no specified
        /// integral result.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                // The double sentinel is matched with exact == equality. Only a cell equal to the
                // stored sentinel counts as null; a value that differs in its last bit is added
                // normally.
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The double sum is truncated toward zero straight into int. For example 10 + 0.99 = 10.99
        /// gives 10, and -10 + -0.99 gives -10.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The double sum converts directly to short, truncating toward zero, so 100 + 0.5 gives
        /// 100. In an unchecked context, a sum outside -32768..32767 yields an unspecified value
        /// rather than wrapping, because no intermediate int is involved.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Truncation toward zero into sbyte: -5 + 1.5 = -3.5 gives -3. Sums outside -128..127 give
        /// an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The double sum is truncated into the 0..255 byte range. For example 250 + 5.9 = 255.9
        /// gives 255, while 250 + 6.0 = 256 is out of range and has no specified result in an
        /// unchecked context.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The double sum is truncated to a UTF-16 code unit, so 64 + 1.2 = 65.2 gives 'A'.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The int operand converts to double exactly, so the result is the ordinary double sum,
        /// and the outer cast changes nothing.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The sum is kept as a double and then narrowed to float, rounding to the nearest float,
        /// so 1 + 0.1 gives 1.1f. A sum beyond float's range becomes an infinity.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException for NaN, infinities
        /// or magnitudes beyond decimal's range, whatever the checked context. Finite sums in range
        /// round to a nearby decimal.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.doubleValue : default(double);
                var resValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Here the int operand converts to float, not double, so it can round before the add.
        /// 16,777,217 + 0.5f starts from 16,777,216f, the float sum rounds back to 16,777,216, and
        /// the truncating cast to long gives 16,777,216.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                // The float sentinel is compared with float ==, matching the element type of col2.
                // An exact match is required, as with the double overloads.
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The float sum is truncated toward zero into int: 7 + 2.75f = 9.75f gives 9.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The float sum converts directly to short by truncation. Outside -32768..32767 the result
        /// is unspecified in an unchecked context, with no intermediate int wrap.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Truncation toward zero into sbyte: -1 + -0.5f = -1.5f gives -1.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The float sum is truncated into byte, so 0 + 0.99f gives 0 and 254 + 1.5f gives 255.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The float sum is truncated to a code unit, so 97 + 0.4f gives 'a'.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The sum is typed float and is widened only afterwards. Widening to double adds no
        /// precision back, so 1 + 0.1f does not produce the double nearest 1.1.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// Plain float sum. Int operands beyond 2^24 in magnitude can lose their low bits when
        /// converted to float.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The float-to-decimal conversion throws OverflowException for NaN, infinities, or float
        /// sums larger than decimal's range, in any context.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.floatValue : default(float);
                var resValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The decimal operand is cast to int first, which drops its fraction toward zero, and the
        /// addition is done in int before widening to long. For example 5 + 2.9m gives 7, and -5 +
        /// -2.9m gives -7. A decimal outside int's range throws OverflowException in any context.
        /// int.MaxValue + 1m wraps to int.MinValue in an unchecked context before it is widened.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                // Decimal == compares numeric value, not scale, so 1.0m and 1.00m both match a
                // sentinel of 1m.
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (int)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (int)(col2[i]);
                }
        }

        /// <summary>
        /// The truncated int sum is stored as it is: 100 + 0.5m gives 100.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (int)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (int)(col2[i]);
                }
        }

        /// <summary>
        /// The int sum is narrowed to short, keeping its low 16 bits in an unchecked context: 40000
        /// + 0.3m gives -25536.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (short)(col1[i] + (int)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + (int)(col2[i]));
                }
        }

        /// <summary>
        /// The int sum is narrowed to sbyte in an unchecked context, so 200 + 0.7m becomes 200 and
        /// then -56.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (sbyte)(col1[i] + (int)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + (int)(col2[i]));
                }
        }

        /// <summary>
        /// The int sum is narrowed to byte, so -1 + 0m gives 255 in an unchecked context.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (byte)(col1[i] + (int)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + (int)(col2[i]));
                }
        }

        /// <summary>
        /// The int sum becomes a code unit: 60 + 5.5m truncates to 60 + 5 = 65, which is 'A'.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (char)(col1[i] + (int)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + (int)(col2[i]));
                }
        }

        /// <summary>
        /// The result is an int converted implicitly to double, so the decimal's fraction has
        /// already been dropped: 1 + 0.75m stores 1.0.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (int)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (int)(col2[i]);
                }
        }

        /// <summary>
        /// The truncated int sum converts implicitly to float, so 3 + 0.5m stores 3f. Int sums
        /// above 2^24 in magnitude may round.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (int)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (int)(col2[i]);
                }
        }

        /// <summary>
        /// Both the operand and the result are decimal, yet the right operand still passes through
        /// int, so 10 + 2.9m stores 12m with no fractional part. The int range limit and the
        /// OverflowException apply here too.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.intValue : default(int);
                var col2Value = col2con ? _columns[1].NullValue.decimalValue : default(decimal);
                var resValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (decimal)(col1[i] + (int)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + (int)(col2[i]));
                }
        }

        /// <summary>
        /// The short is promoted to long and the sum is a long; the (long) cast on an element that
        /// is already long has no effect. In an unchecked context, long.MaxValue + (short)1 wraps
        /// to long.MinValue.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                // Short sentinel equality promotes both sides to int, which preserves every short
                // value, so the match stays exact.
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (long)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (long)(col2[i]);
                }
        }

        /// <summary>
        /// The long sum keeps only its low 32 bits in an unchecked context: 1 + 4,294,967,296 =
        /// 4,294,967,297 gives 1.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The long sum is narrowed to its low 16 bits, so 1 + 65,536 gives 1 and 32,767 + 1 gives
        /// -32,768.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (short)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The long sum is narrowed to sbyte: 127 + 1L = 128 gives -128 in an unchecked context.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The long sum is narrowed to byte: 100 + 200L = 300 gives 44.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The long sum becomes a code unit from its low 16 bits, so -1 + 0L gives U+FFFF.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] + col2[i]);
                }
        }

        /// <summary>
        /// The long sum converts implicitly to double. It is exact up to 2^53 in magnitude and
        /// rounds beyond that, so 1 + 9,007,199,254,740,992 stores 9,007,199,254,740,992.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (long)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (long)(col2[i]);
                }
        }

        /// <summary>
        /// The long sum rounds to float from 2^24 upward: 1 + 16,777,216L stores 16,777,216f.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + (long)(col2[i]);
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + (long)(col2[i]);
                }
        }

        /// <summary>
        /// The long sum converts to decimal exactly, so any wrap from the long addition is carried
        /// into the result.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.longValue : default(long);
                var resValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = (decimal)(col1[i] + (long)(col2[i]));
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] + (long)(col2[i]));
                }
        }

        /// <summary>
        /// The short promotes to int and the addition is done in int before the implicit widening
        /// to long. In an unchecked context, int.MaxValue + (short)1 wraps to int.MinValue, and
        /// that negative value is what gets widened.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                // The right column's sentinel is an int, matched with int equality against col2.
                var col2Value = col2con ? _columns[1].NullValue.intValue : default(int);
                var resValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] + col2[i];
                }
        }

        /// <summary>
        /// Plain int sum, wrapping in an unchecked context. Even when _allowNull is set, if both
        /// columns' own flags are false, every row is added, because neither comparison runs.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var col1con = _columns[0].AllowNull;
                var col2con = _columns[1].AllowNull;
                var col1Value = col1con ? _columns[0].NullValue.shortValue : default(short);
                var col2Value = col2con ? _columns[1].NullValue.intValue : default(int);
                var resValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((col1con && col1Value == col1[i]) || (col2con && col2Value == col2[i]))
                        res[i] = resValue;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
                for (int i = 0; i < count; i++)
                {
                    // In the unchecked path nothing is compared, so a cell that equals a sentinel
                    // is added like any other value: 2 + 3 stores 5 whatever the sentinels are.
                    res[i] = col1[i] + col2[i];
                }
        }
    }
}
