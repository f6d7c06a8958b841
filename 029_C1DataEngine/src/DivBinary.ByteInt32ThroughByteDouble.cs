/*
 * Divides a byte column element by element by a column of another numeric type and writes each
 * quotient into a result array. There is one Op overload for each combination of divisor type and
 * result type. Every overload walks indices 0 to count-1 and leaves entries of res from count
 * onward untouched. When _allowNull is set, each overload reads the null sentinels of both input
 * columns and of _resultColumn once, then writes the result sentinel wherever either operand
 * equals its column's sentinel and divides otherwise. When _allowNull is clear, a shorter loop
 * divides every row with no sentinel checks. With an integral divisor the quotient is formed in
 * int arithmetic and truncated before it is converted to the result type.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds the division kernels, and the caller picks one by the array types it passes. Every
    /// kernel compares col1 with the sentinel held by _columns[0], compares col2 with the sentinel
    /// held by _columns[1], and fills res with the sentinel held by _resultColumn, so those three
    /// must describe the arrays passed in.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal class DivBinary : BinaryOperation
    {
        // byte X int
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            // A byte divided by an int is int division, so 7 and 2 give 3, which then widens to
            // 3.0f. The float result therefore never carries a fractional part, and the quotient
            // always lies between -255 and 255. A zero divisor throws DivideByZeroException unless
            // that row is sent to the sentinel first.
            if (_allowNull)
            {
                // The per-column flags are read once per call. A column that does not allow nulls
                // is never compared, because the && below stops before its sentinel is looked at.
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                // The 0 placeholder for a non-nullable column is never used in a comparison; it
                // only gives the variable a value of the right type.
                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.intValue : 0;
                // The result sentinel is fetched once, outside the loop, so each null row costs
                // only a store.
                var nr = _resultColumn.NullValue.floatValue;

                // count must not exceed the length of col1, col2 or res, or indexing throws
                // IndexOutOfRangeException. A count of 0 or less writes nothing.
                for (var i = 0; i < count; i++)
                {
                    // && binds tighter than ||, so this reads as (c1Null and col1 matches) or
                    // (c2Null and col2 matches), and col2[i] is not read once col1 has matched.
                    // With a byte sentinel of 0, for example, a row whose col1[i] is 0 yields nr
                    // even though the quotient would be 0.
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                // Returning here keeps the plain loop below from running over the same rows and
                // overwriting the sentinels just stored.
                return;
            }

            // Without null handling every row is divided. A zero anywhere in the first count
            // entries of col2 throws, leaving the entries of res before it already written.
            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The division happens in int and is converted afterwards, so 7 and 2 give 3m rather than
        /// 3.5m. Converting an int quotient in -255..255 to decimal is exact.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            // _allowNull alone selects the branch; the per-column flags inside only decide which
            // sentinels are tested.
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.intValue : 0;
                // The decimal sentinel comes from the NullValue of _resultColumn, the same holder
                // type that supplies the typed sentinels of the input columns.
                var nr = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }   
                return;
            }

            // The plain loop reads no column metadata at all, so it is the path whenever
            // _allowNull is false, even if individual columns are marked as allowing nulls.
            for (var i = 0; i < count; i++)
                res[i] = (decimal)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The int quotient widens to long without loss; 255 divided by -1 gives -255.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                // The short sentinel of column two is compared with each short in col2 after both
                // are promoted to int, so a sentinel of -1 matches only entries equal to -1.
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // nr is read even when neither column allows nulls; in that case it is never
                // written.
                var nr = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The int quotient is stored directly; 100 divided by 7 stores 14. Because col1 is
        /// unsigned, only a negative divisor makes the quotient negative.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; i++)
                {
                    // Either operand hitting its sentinel is enough. Nothing is computed for that
                    // row, so a divisor sentinel of 0 never reaches the division.
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The quotient lies between -255 and 255, so the short cast keeps the exact value; 250
        /// divided by -2 stores -125.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // Reads shortValue of the result column's NullValue, matching the short array
                // being filled.
                var nr = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (short)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The quotient can range from -255 to 255, wider than sbyte's -128 to 127. The cast
        /// applies no clamping, so only quotients inside that range are stored unchanged; 100
        /// divided by 2 stores 50.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (sbyte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// A byte result holds 0 to 255, but the quotient is negative whenever col2[i] is negative
        /// enough to give a nonzero result. The cast applies no clamping; 10 divided by 3 stores 3.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (byte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The int quotient is cast to a UTF-16 code unit, so 130 divided by 2 stores the char with
        /// code 65. A negative quotient has no char of the same value.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // charValue supplies the sentinel for char results.
                var nr = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (char)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The integer division happens before the implicit widening, so 9 divided by 4 stores 2.0,
        /// not 2.25. Every int quotient converts to double exactly.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// Matches the double overload: 9 divided by 4 stores 2.0f. Quotients in -255..255 are
        /// exact in float.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// As in the int-divisor decimal overload, 255 divided by 10 stores 25m, because the
        /// decimal conversion follows the truncating int division.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var nr = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (decimal)(col1[i] / col2[i]);
        }

        // byte X sbyte
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            // An sbyte divisor lies in -128..127 and is promoted to int with its sign, so 200
            // divided by -1 gives -200 and the quotient range is -255 to 255. The long result
            // holds all of these exactly. A zero divisor throws DivideByZeroException, as in the
            // other integral overloads.
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                // The sbyte sentinel keeps its sign in the comparison, so a sentinel of -128
                // matches only col2 entries equal to -128.
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 255 divided by -128 gives -1, because int division truncates toward zero rather than
        /// toward negative infinity.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; i++)
                {
                    // A column marked nullable whose sentinel never appears in the data leaves
                    // every row on the division branch.
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// Quotients from -255 to 255 fit short, so 200 divided by -3 stores -66, truncated toward
        /// zero.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (short)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The divisor and the result are both signed bytes, but the dividend can reach 255: 255
        /// divided by 1 gives 255, outside sbyte's range, and the cast does not clamp it. 100
        /// divided by -4 stores -25.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (sbyte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// 255 divided by 5 stores 51. A negative int quotient arises only from a negative divisor,
        /// and the byte cast does not clamp it.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (byte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The int quotient becomes a char code, so 198 divided by 2 stores the char with code 99.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (char)(col1[i] / col2[i]);
        }

        /// <summary>
        /// 200 divided by -3 stores -66.0, because the fractional part is lost in the int division
        /// before widening.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The same truncation as the double overload: 5 divided by -2 stores -2.0f.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 5 divided by -2 stores -2m; converting an int quotient to decimal is exact.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var nr = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (decimal)(col1[i] / col2[i]);
        }

        // byte X byte
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            // Both operands are unsigned bytes promoted to int, so the quotient lies in 0..255 and
            // is never negative; 255 divided by 2 gives 127, widened to long. A zero in col2
            // throws DivideByZeroException unless that row matches a sentinel first.
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                // Each column has its own byte sentinel. The two may differ, and each is compared
                // only with its own column.
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; i++)
                {
                    // When both operands hold their sentinels, the row still gets a single nr,
                    // written once.
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The int result stores the quotient directly; 17 divided by 5 stores 3.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// A quotient in 0..255 always fits short, so the cast never changes the value; 240 divided
        /// by 16 stores 15.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (short)(col1[i] / col2[i]);
        }

        /// <summary>
        /// Quotients above 127 do not fit sbyte: 200 divided by 1 gives 200, and the cast does not
        /// clamp it. 120 divided by 4 stores 30.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (sbyte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// A byte divided by a byte always gives 0..255, so this overload keeps every quotient
        /// exactly; 9 divided by 10 stores 0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (byte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The quotient becomes a char code in 0..255; 144 divided by 3 stores the char with code
        /// 48.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (char)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The integer quotient widens exactly; 1 divided by 3 stores 0.0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 2 divided by 3 stores 0.0f, because the fraction is dropped before conversion.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 100 divided by 8 stores 12m; the truncation happens in int, before the decimal
        /// conversion.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var nr = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (decimal)(col1[i] / col2[i]);
        }

        // byte X char
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            // A char divisor is taken as its unsigned 16-bit code, 0 to 65535, and promoted to
            // int. The quotient therefore lies in 0..255 and is 0 whenever the code exceeds
            // col1[i]; 200 divided by the char with code 40 gives 5. A char of code 0 in col2
            // throws DivideByZeroException outside sentinel rows.
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                // The char sentinel is compared by code. The (char)0 placeholder is never compared
                // when column two does not allow nulls.
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 255 divided by a char of code 256 stores 0, since any divisor code above the dividend
        /// truncates to zero.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// Non-negative quotients up to 255 fit short unchanged; 99 divided by a char of code 9
        /// stores 11.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (short)(col1[i] / col2[i]);
        }

        /// <summary>
        /// Quotients from 128 to 255, such as 255 divided by a char of code 1, exceed sbyte's
        /// range, and the cast does not clamp them. 60 divided by a char of code 4 stores 15.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (sbyte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// A char code is never negative, so the quotient is always 0..255 and the byte cast keeps
        /// it exactly; 250 divided by a char of code 25 stores 10.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (byte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// Char in, char out: 90 divided by a char of code 3 stores the char with code 30.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.charValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (char)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (char)(col1[i] / col2[i]);
        }

        /// <summary>
        /// 7 divided by a char of code 2 stores 3.0, the fraction having been dropped in the int
        /// division.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.doubleValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// The int quotient converts to float exactly; 50 divided by a char of code 100 stores
        /// 0.0f.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.floatValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = col1[i] / col2[i];
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = col1[i] / col2[i];
        }

        /// <summary>
        /// 255 divided by a char of code 2 stores 127m, truncated in int before the decimal
        /// conversion.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var nr = _resultColumn.NullValue.decimalValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (decimal)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (decimal)(col1[i] / col2[i]);
        }

        // byte X double
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            // With a double divisor the byte is widened and the division runs in floating point,
            // so fractions survive until the cast to long truncates toward zero. 7 divided by 2.0
            // gives 3.5 and stores 3, and 7 divided by -2.0 stores -3. Dividing by 0.0 does not
            // throw; it yields infinity or NaN, which the integral cast does not clamp.
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                // The double sentinel is compared with == on every row. Equality is exact, and NaN
                // compares unequal to everything, itself included, so a NaN sentinel would never
                // match.
                var n2 = c2Null ? _columns[1].NullValue.doubleValue : 0;
                var nr = _resultColumn.NullValue.longValue;

                for (var i = 0; i < count; i++)
                {
                    // The explicit cast in the else branch is needed because the quotient is a
                    // double. It discards the fraction rather than rounding, so 9 divided by 2.5
                    // stores 3.
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (long)(col1[i] / col2[i]);
                }   
                return;
            }

            // Without null handling, a 0.0 divisor does not stop the loop as a zero does in the
            // integral overloads; that row gets whatever the cast produces from infinity or NaN.
            for (var i = 0; i < count; i++)
                res[i] = (long)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The division is in floating point, then truncated: 255 divided by 0.5 stores 510, and 1
        /// divided by 3.0 stores 0. A very small divisor gives a quotient far outside int's range,
        /// which the cast does not clamp.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.doubleValue : 0;
                var nr = _resultColumn.NullValue.intValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (int)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (int)(col1[i] / col2[i]);
        }

        /// <summary>
        /// 10 divided by 0.25 gives 40.0 and stores 40. A negative divisor such as -4.0 turns 10
        /// into -2.5, which is stored as -2.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.doubleValue : 0;
                var nr = _resultColumn.NullValue.shortValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (short)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (short)(col1[i] / col2[i]);
        }

        /// <summary>
        /// Fractional divisors enlarge the quotient: 100 divided by 0.5 is 200.0, outside sbyte's
        /// range, while 100 divided by 2.0 stores 50.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.doubleValue : 0;
                var nr = _resultColumn.NullValue.sbyteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (sbyte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (sbyte)(col1[i] / col2[i]);
        }

        /// <summary>
        /// The byte result receives the truncated floating quotient: 255 divided by 2.0 is 127.5
        /// and stores 127. A negative divisor yields a negative double, which the byte cast does
        /// not clamp.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;

                var n1 = c1Null ? _columns[0].NullValue.byteValue : (byte)0;
                var n2 = c2Null ? _columns[1].NullValue.doubleValue : 0;
                var nr = _resultColumn.NullValue.byteValue;

                for (var i = 0; i < count; i++)
                {
                    if (c1Null && n1 == col1[i] || c2Null && n2 == col2[i])
                        res[i] = nr;
                    else
                        res[i] = (byte)(col1[i] / col2[i]);
                }   
                return;
            }

            for (var i = 0; i < count; i++)
                res[i] = (byte)(col1[i] / col2[i]);
        }
    }
}
