/*
 * Divides one column's values by another's row by row. DivBinary extends BinaryOperation with an
 * Op override for each combination of dividend, divisor and result element type among long, int,
 * short, byte, char, double, float and decimal, 512 in all. Two integral operands divide as int or
 * long and drop the fraction, and a double or float operand makes the division floating point. A
 * decimal paired with another type is first cast to that type, except that a char dividend widens
 * to decimal. The quotient is then converted to the result type, which can truncate, wrap, round
 * or throw.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Overload resolution on the three array types picks which Op runs, so the arrays' element
    /// types decide the conversion rules. No override checks its arguments: a null array, or one
    /// shorter than count, fails at the first index used, and a count of zero or less writes
    /// nothing. The casts described below assume an unchecked context, where narrowing an integer
    /// keeps its low bits and an out-of-range floating value gives an unspecified result; a checked
    /// context makes both throw OverflowException. Casts from decimal throw OverflowException
    /// either way.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Takes the operand and result columns as Column objects and forwards them unchanged to
        /// the BinaryOperation constructor.
        /// </summary>
        public DivBinary(Column column1, Column column2, Column resultColumn)
            : base(column1, column2, resultColumn)
        {
            // _name is inherited from BinaryOperation; both constructors assign the same value, so
            // the two forms differ only in how the columns are given.
            this._name = "DivBinary";
        }

        /// <summary>
        /// Takes the two operand columns and the result column as strings instead of Column
        /// objects; the base constructor receives them as they are.
        /// </summary>
        public DivBinary(string column1, string column2, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            this._name = "DivBinary";
        }

        /// <summary>
        /// Both operands are long, so this is 64-bit integer division truncating toward zero: 7
        /// over 2 stores 3 and -7 over 2 stores -3. A zero divisor throws DivideByZeroException,
        /// and long.MinValue over -1 overflows, which the language allows to raise an
        /// ArithmeticException.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            // Rows go in index order, so if row i throws, res[0] through res[i-1] are already
            // written and later rows keep their old values.
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int cast keeps the low 32 bits: 5000000000 stores 705032704.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The low 16 bits are kept: a quotient of 100000 stores -31072.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The low 8 bits are kept: 300 stores 44 and -1 stores 255.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The low 16 bits become an unsigned code unit: -1 stores 65535 and 70000 stores 4464.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only the integer quotient is converted: 7 over 2 stores 3.0, not 3.5, and quotients
        /// beyond 2 to the 53rd may round.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Float holds 24 significant bits, so a quotient of 16777217 stores 16777216.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The conversion to decimal is exact, but the fraction is already gone: 7 over 2 stores
        /// 3m.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int divisor widens to long, so this is the same 64-bit truncating division as long
        /// over long, and a zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Upper 32 bits dropped: 4294967297 over 1 stores 1.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits kept: 32768 over 1 stores -32768.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte kept: 1000 over 2 is 500, stored as 244.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps into a code unit: -130 over 2 is -65, stored as 65471.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Fraction lost before conversion: 9 over 4 stores 2.0.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The truncated quotient rounds to float once it needs more than 24 bits.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact integral quotient: 9 over 4 stores 2m, not 2.25m.
        /// </summary>
        internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short divisor widens to long, so the division is 64-bit and truncating; a zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 32 bits: 3000000000 over 1 stores -1294967296.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 40000 over 1 stores -25536.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -256 over 2 is -128, stored as 128.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Negative quotients wrap: -2 over 1 stores 65534.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 1 over 2 stores 0.0.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first; large quotients round to the nearest float.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated toward zero: -5 over 2 stores -2m.
        /// </summary>
        internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte divisor is 0 to 255 and widens to long; a 0 throws DivideByZeroException, and
        /// the quotient keeps the dividend's sign.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Upper bits dropped: 8589934592 over 2 stores 0.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 131070 over 2 is 65535, stored as -1.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 1024 over 4 is 256, stored as 0.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 131072 over 2 is 65536, stored as 0.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 10 over 4 stores 2.0.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first, then rounded above 24 significant bits.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 10 over 4 stores 2m.
        /// </summary>
        internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char divisor counts as its code unit, 0 to 65535, widened to long; a zero code unit
        /// throws DivideByZeroException, so 130 over a char of value 65 stores 2.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int cast drops the upper 32 bits of the long quotient.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 98304 over a char of value 1 stores -32768.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -65 over a char of value 65 is -1, stored as 255.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Negative quotients wrap upward: -1 stores 65535.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 100 over a char of value 65 stores 1.0.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The fraction is dropped before the float conversion.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 100 over a char of value 65 stores 1m.
        /// </summary>
        internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The long dividend converts to double, losing low digits beyond 2 to the 53rd, and the
        /// division is floating point: 7 over 2.0 is 3.5. A zero divisor gives infinity or NaN
        /// instead of throwing. The cast truncates toward zero, storing 3, and gives an unspecified
        /// long for NaN, infinite or out-of-range quotients.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7 over 2.0 is -3.5, stored as -3.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients outside -32768 to 32767 after truncation give an unspecified short.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Results outside 0 to 255, such as -3 from 7 over -2.0, give an unspecified byte.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation into a code unit: 131 over 2.0 stores 65; negative or infinite quotients are
        /// unspecified.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored as is: 1 over 0.0 stores positive infinity and 0 over 0.0 stores NaN.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float; magnitudes beyond float's range become infinity, so 1 over 1e-300
        /// stores positive infinity.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal conversion throws OverflowException on NaN, infinity or magnitudes above
        /// decimal's range, so a zero divisor throws here.
        /// </summary>
        internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The long dividend converts to float, keeping 24 significant bits, and the division runs
        /// in float: 16777217 over 1f already computes 16777216. A zero divisor gives infinity or
        /// NaN, and the truncating cast leaves those or any out-of-range quotient unspecified.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 10 over 4f is 2.5, stored as 2.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients outside the short range are unspecified.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients truncating to 0 through 255 give a defined byte; 10 over 4f stores 2.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Values outside 0 to 65535 give an unspecified char.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening of a float result: 1 over 3f stores about 0.3333333432674408.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1 over 0f stores positive infinity.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or out-of-range values throw OverflowException in the decimal conversion,
        /// so a zero divisor throws.
        /// </summary>
        internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is cast to long before dividing, truncating its fraction and
        /// throwing OverflowException outside the long range: 7 over 2.9m divides by 2 and stores
        /// 3. A divisor of magnitude below 1, such as 0.5m, becomes 0 and throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Same truncated-divisor division, then the low 32 bits.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 40000 over 1.5m divides by 1 and stores -25536.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 600 over 2.2m is 300, stored as 44.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -10 over 10.7m divides by 10 and stores 65535.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Integral because the divisor became long: 10 over 4.0m stores 2.0, not 2.5.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Integral quotient: 9 over 2.5m divides by 2 and stores 4.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// Only the integral quotient: 9 over 2.5m stores 4m, not 3.6m.
        /// </summary>
        internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / (long)col2[i]);
            }
        }

        /// <summary>
        /// The int dividend widens to long, so the division is 64-bit: -2147483648 over -1 yields
        /// 2147483648 without overflow, and a zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps outside int: -2147483648 over -1 is 2147483648, stored as -2147483648.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 65535 over 1 stores -1.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 512 over 2 is 256, stored as 0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -4 over 2 is -2, stored as 65534.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 5 over 2 stores 2.0.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first; quotients needing more than 24 bits round.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: -5 over 2 stores -2m.
        /// </summary>
        internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both are int, so 32-bit division truncates toward zero before the quotient widens to
        /// long; -2147483648 over -1 overflows inside int, which the language allows to raise an
        /// ArithmeticException.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// No conversion: 7 over -2 stores -3; a zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 100000 over 1 stores -31072.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 257 over 1 stores 1.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -1 over 1 stores 65535.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral division: 1 over 3 stores 0.0; every int quotient is exact as a double.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds above 24 bits: 16777217 over 1 stores 16777216.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short divisor widens to int for 32-bit truncating division; 0 throws
        /// DivideByZeroException and -2147483648 over -1 overflows int.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 100 over -30 stores -3.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 70000 over 1 stores 4464.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 1000 over 3 is 333, stored as 77.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -100 over 50 is -2, stored as 65534.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 100 over 30 stores 3.0.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients above 16777216 round to a nearby float.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated: 100 over 30 stores 3m.
        /// </summary>
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte divisor widens to int and is never negative, so -1 cannot occur and only 0
        /// fails, with DivideByZeroException; -7 over 2 stores -3.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1000 over 7 stores 142.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 2000000 over 2 is 1000000, stored as 16960.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 1000 over 2 is 500, stored as 244.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -9 over 3 is -3, stored as 65533.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated, then rounded above 24 significant bits.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char divisor widens to its code unit, 0 to 65535, for 32-bit truncating division; a
        /// zero code unit throws DivideByZeroException.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1000 over a char of value 10 stores 100.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 100000 over a char of value 1 stores -31072.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -1 over a char of value 1 stores 255.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 70000 over a char of value 1 stores 4464.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 7 over a char of value 2 stores 3.0.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated, then rounded above 24 significant bits.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 7 over a char of value 2 stores 3m.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int converts exactly to double and the division is floating point, so 7 over 2.0 is
        /// 3.5 and a zero divisor gives infinity or NaN. The cast truncates toward zero, storing 3,
        /// and leaves NaN, infinite or out-of-range quotients unspecified.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7 over 2.0 stores -3.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients within -32768 to 32767 give a defined short.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only quotients truncating to 0 through 255 are defined; 7 over 2.0 stores 3.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Negative or NaN quotients give an unspecified char.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1 over 4.0 stores 0.25; 1 over 0.0 stores positive infinity.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1 over 3.0 stores 0.33333334f.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException, so any zero divisor throws; 1 over 4.0 stores
        /// 0.25m.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int converts to float, keeping 24 significant bits, and divides in float: 16777217
        /// over 1f gives 16777216. A zero divisor yields infinity or NaN, which the truncating cast
        /// leaves unspecified.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 9 over 2f is 4.5, stored as 4.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients beyond -32768 to 32767 are unspecified.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined, so -9 over 2f is not.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation into a code unit: 130 over 2f stores 65.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening of float rounding: 1 over 10f stores about 0.10000000149011612.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 0 over 0f stores NaN.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or out-of-range values throw OverflowException; 1 over 4f stores 0.25m.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is cast to int, truncating its fraction and throwing
        /// OverflowException outside the int range, so 7 over 2.9m divides by 2 and stores 3.
        /// Divisors strictly between -1 and 1 become 0 and throw DivideByZeroException; the int
        /// quotient then widens to long.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Int division: -9 over 2.5m divides by 2 and stores -4.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 100000 over 1.9m divides by 1 and stores -31072.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 600 over 2.5m is 300, stored as 44.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -5 over 5.5m is -1, stored as 65535.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// The (int) cast keeps the quotient integral: 10 over 4m stores 2.0.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Integral quotient: 10 over 4m stores 2, not 2.5.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// Integral quotient: 10 over 4m stores 2m.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / (int)col2[i]);
            }
        }

        /// <summary>
        /// The short widens to long for 64-bit truncating division; quotients never exceed 32768 in
        /// magnitude, and a zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Every quotient fits int: -32768 over 2 stores -16384.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// One quotient overflows: -32768 over -1 is 32768, stored as -32768.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -32768 over 128 is -256, stored as 0.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -10 over 5 stores 65534.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 5 over 2 stores 2.0.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float, since the quotient is at most 32768 in magnitude.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 5 over 2 stores 2m.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both promote to int and truncate toward zero; the dividend's range keeps quotients
        /// within -32768 to 32768, and 0 throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -32768 over -1 stores 32768.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 32768 overflows: -32768 over -1 stores -32768.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 1000 over 2 is 500, stored as 244.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -6 over 3 stores 65534.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: -7 over 2 stores -3m.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both shorts promote to int, so -32768 over -1 gives 32768 without overflow; division
        /// truncates toward zero and 0 throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 100 over -7 stores -14.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 32768 wraps, to -32768; every other quotient fits.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 32767 over 1 stores 255.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -1 over 1 stores 65535.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 1 over 2 stores 0.0.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The truncated quotient is exact in float.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 9 over 4 stores 2m.
        /// </summary>
        internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both promote to int; the byte divisor is 0 to 255, so 0 throws DivideByZeroException and
        /// quotients stay within the short range.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -32768 over 255 stores -128.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits short: 30000 over 3 stores 10000.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -300 over 3 is -100, stored as 156.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -300 over 3 is -100, stored as 65436.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short and the char's code unit promote to int; a zero code unit throws
        /// DivideByZeroException, and truncation is toward zero.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -32768 over a char of value 3 stores -10922.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits short: 32767 over a char of value 2 stores 16383.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: -1 over a char of value 1 stores 255.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -5 over a char of value 5 is -1, stored as 65535.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 5 over a char of value 2 stores 2.0.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The truncated quotient is exact in float.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 5 over a char of value 2 stores 2m.
        /// </summary>
        internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short converts exactly to double and the division is floating point: 5 over 2.0 is
        /// 2.5, and a zero divisor gives infinity or NaN rather than an exception. The cast
        /// truncates toward zero, storing 2; NaN, infinite or out-of-range values are unspecified.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -5 over 2.0 stores -2.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Small divisors exceed short: 32767 over 0.5 is 65534, which is unspecified.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 510 over 2.0 stores 255.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation into a code unit: 131 over 2.0 stores 65.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -1 over 0.0 stores negative infinity.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 2 over 3.0 stores 0.6666667f.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 5 over 2.0 stores 2.5m.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short converts exactly to float and the division runs in float precision: 5 over 2f
        /// is 2.5, stored as 2. A zero divisor gives infinity or NaN, which the cast leaves
        /// unspecified.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -5 over 2f stores -2.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Small divisors such as 0.25f can push quotients beyond short, leaving them unspecified.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 255 over 1f stores 255.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 200 over 3f is about 66.67, stored as 66.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 1 over 3f stores about 0.3333333432674408.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1 over 8f stores 0.125f.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 1 over 8f stores 0.125m.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is cast to short, truncating its fraction and throwing
        /// OverflowException outside -32768 to 32767, so 40000m fails though the division would
        /// fit. Divisors strictly between -1 and 1 become 0 and throw DivideByZeroException; 100
        /// over 2.5m divides by 2 and stores 50.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Int division: -100 over 3.9m divides by 3 and stores -33.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// One quotient wraps: -32768 over -1.5m divides by -1, giving 32768, stored as -32768.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 300 over 1.2m divides by 1 and stores 44.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -8 over 4.4m divides by 4 and stores 65534.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Integral before conversion: 9 over 2m stores 4.0.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Integral quotient: 9 over 2m stores 4.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// Integral quotient: 9 over 2m stores 4m.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / (short)col2[i]);
            }
        }

        /// <summary>
        /// The byte, 0 to 255, widens to long for 64-bit truncating division; a zero divisor throws
        /// DivideByZeroException, and 255 over -2 stores -127.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients lie within -255 to 255, so the int cast is exact.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits short: 200 over -1 stores -200.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 200 over -1 is -200, stored as 56.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 10 over -5 stores 65534.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 255 over 2 stores 127.0.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 255 over 2 stores 127m.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte and the int divide as int with truncation toward zero; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 255 over -4 stores -63.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients fit short: 7 over -2 stores -3.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 7 over -2 is -3, stored as 253.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 7 over -7 stores 65535.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both promote to int and truncate toward zero; a zero short divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 255 over -100 stores -2.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits short: 255 over -1 stores -255.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 255 over -1 is -255, stored as 1.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: 255 over -1 stores 65281.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 9 over 2 stores 4.0.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 9 over 2 stores 4m.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both bytes promote to int, so the quotient is 0 to 255 and never negative; a zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 255 over 10 stores 25.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits short exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Never above 255, so the cast is exact: 200 over 3 stores 66.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A code unit from 0 to 255: 130 over 2 stores 65.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 1 over 2 stores 0.0.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact truncated quotient: 200 over 3 stores 66m.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte and the char's code unit promote to int; a zero code unit throws
        /// DivideByZeroException, and the quotient is 0 to 255.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 255 over a char of value 16 stores 15.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The non-negative quotient fits short exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 100 over a char of value 3 stores 33.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 200 over a char of value 2 stores 100.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: 5 over a char of value 2 stores 2.0.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 5 over a char of value 2 stores 2m.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte converts to double and divides in floating point: 255 over 2.0 is 127.5, stored
        /// as 127. A zero divisor gives infinity or NaN, which the truncating cast leaves
        /// unspecified.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 255 over -2.0 stores -127.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Tiny divisors exceed short: 255 over 0.001 is 255000, which is unspecified.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Negative quotients, such as from 1 over -1.0, give an unspecified byte.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 200 over 3.0 is about 66.67, stored as 66.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1 over 8.0 stores 0.125.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1 over 10.0 stores the float nearest one tenth.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException: 0 over 0.0 throws rather than storing NaN.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte converts exactly to float and divides in float precision: 9 over 2f is 4.5,
        /// stored as 4. A zero divisor yields infinity or NaN, which the cast leaves unspecified.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 9 over -2f stores -4.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Small divisors can push the quotient beyond short, leaving it unspecified.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 255 over 2f stores 127.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 195 over 3f stores 65.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 1 over 5f stores about 0.20000000298023224.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 255 over 0f stores positive infinity.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 9 over 2f stores 4.5m.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is cast to byte, truncating its fraction and throwing
        /// OverflowException outside 0 to 255, so -2m throws. Divisors below 1, such as 0.9m,
        /// become 0 and throw DivideByZeroException. The bytes then divide as int: 200 over 3.7m
        /// divides by 3 and stores 66.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Int quotient: 255 over 2.5m divides by 2 and stores 127.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// The quotient is 0 to 255, so the cast is exact.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Exact: 100 over 9.9m divides by 9 and stores 11.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Exact: 130 over 2.2m divides by 2 and stores 65.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5 over 2m stores 2.0, not 2.5.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5 over 2.5m divides by 2 and stores 2.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5 over 2m stores 2m.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / (byte)col2[i]);
            }
        }

        /// <summary>
        /// The char's code unit, 0 to 65535, widens to long for 64-bit truncating division; a zero
        /// divisor throws DivideByZeroException, and a negative divisor gives a negative quotient.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Quotients lie within -65535 to 65535, so the int cast is exact.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: a char of value 65535 over 1 stores -1.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: a char of value 300 over 1 stores 44.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: a char of value 10 over -10 stores 65535.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: a char of value 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small quotient is exact in float.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: a char of value 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char's code unit and the int divide as int with truncation toward zero; a zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: a char of value 65535 over -2 stores -32767.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: a char of value 40000 over 1 stores -25536.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: a char of value 65 over -1 is -65, stored as 191.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: a char of value 65 over -1 stores 65471.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: a char of value 1 over 2 stores 0.0.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// At most 65535 in magnitude, so exact in float.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: a char of value 9 over 4 stores 2m.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both promote to int; a zero short divisor throws DivideByZeroException and a negative
        /// one gives a negative quotient.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: a char of value 65535 over -1 stores -65535.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 65535 over -1 wraps to 1, and 65535 over 1 wraps to -1.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: a char of value 512 over 2 is 256, stored as 0.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: a char of value 65535 over -1 is -65535, stored as 1.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: a char of value 3 over 2 stores 1.0.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: a char of value 3 over -2 stores -1m.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both promote to int; the byte divisor is 0 to 255, so 0 throws DivideByZeroException and
        /// every quotient is 0 to 65535.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: a char of value 1000 over 7 stores 142.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: a char of value 65535 over 1 stores -1; over 2 it stores 32767.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: a char of value 1000 over 2 is 500, stored as 244.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Never negative or above 65535, so the cast is exact.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: a char of value 7 over 2 stores 3.0.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: a char of value 7 over 2 stores 3m.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both code units promote to int, so the quotient is 0 to 65535 and never negative; a zero
        /// code unit in col2 throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: code units 65 and 2 store 32.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: code units 65535 and 1 store -1.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: code units 600 and 2 give 300, stored as 44.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Always fits, so the cast is exact: code units 200 and 2 store 100.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncated first: code units 65 and 2 store 32.0.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: code units 65 and 2 store 32m.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The code unit converts exactly to double and divides in floating point: 65 over 2.0 is
        /// 32.5, stored as 32. A zero divisor gives infinity or NaN, which the cast leaves
        /// unspecified.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 65 over -2.0 stores -32.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond short, such as 65535 over 1.0, is unspecified.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 600 over 3.0 stores 200.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 65 over 0.5 stores 130.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 65 over 2.0 stores 32.5.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1 over 3.0 stores 0.33333334f.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 65 over 2.0 stores 32.5m.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The code unit converts exactly to float and divides in float precision: 65 over 2f is
        /// 32.5, stored as 32. A zero divisor gives infinity or NaN, whose long value is
        /// unspecified.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 65 over -2f stores -32.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond short, such as 65535 over 1f, is unspecified.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 600 over 3f stores 200.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131 over 2f stores 65.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 65 over 2f stores 32.5.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 65 over 0f stores positive infinity.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 65 over 2f stores 32.5m.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char is widened to decimal, so the divisor keeps its fraction and may be negative;
        /// the cast then truncates the quotient toward zero.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
            // A zero divisor throws DivideByZeroException in the decimal division, and a quotient
            // outside the long range throws OverflowException at the cast.
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char widens to decimal, so fractions survive until the int cast: 65 over 2m is
        /// 32.5m, stored as 32; quotients outside int throw OverflowException rather than wrap.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Throws OverflowException outside -32768 to 32767: 65535 over 1m throws.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Must be 0 to 255 after truncation: 65 over 0.2m is 325 and throws OverflowException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The throw replaces wrapping, so an out-of-range row stops the loop with earlier rows
        /// written; 65 over 2m stores 32.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // A negative divisor, or one below one, can give a quotient outside 0 to 65535,
                // which does not fit a char.
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// A zero divisor throws DivideByZeroException; the quotient then rounds to the nearest
        /// double.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The decimal quotient keeps its fraction: 65 over 2m stores 32.5.
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1 over 3m stores 0.33333334f; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Decimal division keeps 28 digits here: 1 over 3m stores 0.3333333333333333333333333333;
        /// zero throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The long divisor converts to double, rounding above 2 to the 53rd, and the division is
        /// floating point, so a zero divisor gives infinity or NaN. The cast truncates toward zero:
        /// 7.5 over 2 is 3.75, stored as 3; NaN, infinite or out-of-range quotients are
        /// unspecified.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.5 over 2 stores -3.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside -32768 to 32767 after truncation is unspecified.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 7.5 over 2 stores 3, but -7.5 over 2 is unspecified.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131.0 over 2 is 65.5, stored as 65.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 7.5 over 2 stores 3.75; 1.0 over 0 stores positive infinity.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float; 1e300 over 1 becomes positive infinity.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity and magnitudes above about 7.9e28 throw OverflowException; 7.5 over 2
        /// stores 3.75m.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int divisor converts exactly to double and the division is floating point, so a zero
        /// divisor gives infinity or NaN. The cast truncates toward zero: 10.0 over 4 is 2.5,
        /// stored as 2.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -10.0 over 4 stores -2.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 1e6 over 2 is 500000, outside short, so unspecified.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 510.0 over 2 stores 255.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130.9 over 2 is 65.45, stored as 65.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1.0 over 3 stores about 0.3333333333333333.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1.0 over 3 stores 0.33333334f.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity and out-of-range values throw OverflowException: 1.0 over 0 throws.
        /// </summary>
        internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short divisor converts exactly to double, so a zero divisor gives infinity or NaN
        /// instead of an exception. The cast truncates toward zero: 9.9 over 3 is about 3.3, stored
        /// as 3.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -9.9 over 3 stores -3.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 100000.0 over 2 is 50000, outside short, so unspecified.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside 0 to 255 is unspecified; 9.9 over 3 stores 3.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 65.9 over 1 stores 65.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 9.9 over 3 stores about 3.3.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 9.9 over 3 stores about 3.3f.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException, so 0.0 over 0 throws.
        /// </summary>
        internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte divisor converts to double, so 0 gives infinity or NaN rather than
        /// DivideByZeroException. The quotient truncates toward zero: 255.5 over 2 is 127.75,
        /// stored as 127.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -255.5 over 2 stores -127.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond the short range is unspecified.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 255.5 over 1 stores 255.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131.0 over 2 stores 65.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1.0 over 0 stores positive infinity.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1.0 over 3 stores 0.33333334f.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or out-of-range values throw OverflowException; 5.0 over 2 stores 2.5m.
        /// </summary>
        internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char divisor's code unit converts to double, so a zero code unit gives infinity or
        /// NaN rather than an exception. The cast truncates toward zero: 7.0 over a char of value 2
        /// stores 3.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.0 over a char of value 2 stores -3.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond short after truncation is unspecified.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 300.0 over a char of value 2 stores 150.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131.0 over a char of value 2 stores 65.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 7.0 over a char of value 2 stores 3.5.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 7.0 over a char of value 2 stores 3.5f.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 7.0 over a char of value 2 stores 3.5m.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both are double, so IEEE 754 rules apply: a zero divisor gives positive or negative
        /// infinity, and 0 over 0 or a NaN operand gives NaN. The cast truncates toward zero, 7.0
        /// over 2.0 storing 3, and is unspecified for NaN, infinity or out-of-range quotients.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.0 over 2.0 stores -3.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside -32768 to 32767 is unspecified.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 511.0 over 2.0 stores 255.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130.0 over 2.0 stores 65.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored unchanged, infinity and NaN included.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float; huge magnitudes become infinity and tiny ones may become zero.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or magnitudes above decimal's range throw OverflowException; values too
        /// small for decimal become 0m.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The float divisor widens exactly to double and the division runs in double, so 1.0 over
        /// 0.1f divides by 0.100000001490116 and gives about 9.9999999. The cast truncates toward
        /// zero, storing 9.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 7.0 over 2f stores 3.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond short is unspecified.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 7.0 over 2f stores 3.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130.0 over 2f stores 65.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1.0 over 0f stores positive infinity.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds back to float: 1.0 over 0.1f stores 10f.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or out-of-range values throw OverflowException: 0.0 over 0f throws.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is converted to double, rounding but never throwing, and the
        /// division is floating point, so a 0m divisor gives infinity or NaN instead of
        /// DivideByZeroException. The cast truncates toward zero: 7.0 over 2m is 3.5, stored as 3.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.0 over 2m stores -3.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// 255.0 over 0.5m is 510, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130.0 over 2m stores 65.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 7.0 over 2m stores 3.5; 1.0 over 0m stores positive infinity.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1.0 over 3m stores 0.33333334f.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException, so a 0m divisor throws here though the
        /// division did not.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / (double)col2[i]);
            }
        }

        /// <summary>
        /// The long divisor converts to float, keeping 24 significant bits, and the division runs
        /// in float, so a zero divisor gives infinity or NaN. The cast truncates toward zero: 7.5f
        /// over 2 is 3.75, stored as 3.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.5f over 2 stores -3.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 7.5f over 2 stores 3.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131f over 2 stores 65.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 7.5f over 2 stores 3.75.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1f over 0 stores positive infinity.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 7.5f over 2 stores 3.75m.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The int divisor converts to float, rounding above 16777216, and the division runs in
        /// float, so 0 gives infinity or NaN. The cast truncates toward zero: 9f over 2 is 4.5,
        /// stored as 4.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -9f over 2 stores -4.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 9f over -2 is -4.5, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130.5f over 2 stores 65.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 1f over 3 stores about 0.3333333432674408.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 0f over 0 stores NaN.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 9f over 2 stores 4.5m.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The short divisor converts exactly to float and the division runs in float, so 0 gives
        /// infinity or NaN rather than an exception. The cast truncates toward zero: 9f over 4 is
        /// 2.25, stored as 2.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -9f over 4 stores -2.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond -32768 to 32767 is unspecified.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 1000f over 2 is 500, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 65.75f over 1 stores 65.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 9f over 4 stores 2.25.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -1f over 0 stores negative infinity.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 9f over 4 stores 2.25m.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The byte divisor converts exactly to float, so 0 gives infinity or NaN rather than
        /// DivideByZeroException. The cast truncates toward zero: 9.5f over 2 is 4.75, stored as 4.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -9.5f over 2 stores -4.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 255.9f over 1 stores 255.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 195f over 3 stores 65.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 9.5f over 2 stores 4.75.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1f over 3 stores 0.33333334f.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 9.5f over 2 stores 4.75m.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The char's code unit converts exactly to float, so a zero code unit gives infinity or
        /// NaN rather than an exception. The cast truncates toward zero: 9f over a char of value 2
        /// stores 4.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -9f over a char of value 2 stores -4.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Negative dividends give negative quotients and an unspecified byte.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131f over a char of value 2 stores 65.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 9f over a char of value 2 stores 4.5.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 9f over a char of value 0 stores positive infinity.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 9f over a char of value 2 stores 4.5m.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The float dividend widens exactly to double and the division runs in double, keeping the
        /// float's own error: 0.1f over 1.0 gives about 0.10000000149011612. The cast truncates
        /// toward zero and is unspecified for NaN, infinity or out-of-range quotients.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 7.5f over 2.0 is 3.75, stored as 3.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 7.5f over -2.0 is -3.75, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130f over 2.0 stores 65.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1f over 3.0 stores about 0.3333333333333333.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds back to float: 1f over 3.0 stores 0.33333334f.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException; 7.5f over 2.0 stores 3.75m.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both are float, so the division follows IEEE 754 single precision: a zero divisor gives
        /// infinity, 0 over 0 gives NaN, and nothing throws. The cast truncates toward zero, 7f
        /// over 2f storing 3, and is unspecified for NaN, infinity or out-of-range values.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7f over 2f stores -3.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 511f over 2f stores 255.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130f over 2f stores 65.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 1f over 10f stores about 0.10000000149011612.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored unchanged, infinity and NaN included.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// NaN, infinity or magnitudes above about 7.9e28, all reachable from float quotients,
        /// throw OverflowException.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal divisor is converted to float, rounding to the nearest float without
        /// throwing, and the division runs in float, so a 0m divisor gives infinity or NaN rather
        /// than DivideByZeroException. The cast truncates toward zero: 7f over 2m is 3.5, stored as
        /// 3.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7f over 2m stores -3.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// Beyond the short range is unspecified.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// 7f over -2m is -3.5, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 130f over 2m stores 65.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 7f over 2m stores 3.5.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 1f over 0m stores positive infinity.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// NaN or infinity throws OverflowException, so a 0m divisor throws here.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)(col1[i] / (float)col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is cast to long first, truncating its fraction and throwing
        /// OverflowException outside the long range; the division is then 64-bit integral, so 7.9m
        /// over 2 divides 7 by 2 and stores 3. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 32 bits: 4294967297.5m over 1 stores 1.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 40000.9m over 1 stores -25536.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 300.5m over 1 stores 44.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -1.5m over 1 divides -1 and stores 65535.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 7.9m over 2 stores 3.0, not 3.95.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 7.9m over 2 stores 3.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 7.9m over 2 stores 3m, losing the dividend's fraction too.
        /// </summary>
        internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((long)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is cast to int, truncating its fraction and throwing
        /// OverflowException outside the int range, so 3000000000m fails even with a long result.
        /// Int division then truncates toward zero, and a zero divisor throws
        /// DivideByZeroException: 9.7m over 2 stores 4.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: -9.7m over 2 divides -9 and stores -4.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 70000m over 1 stores 4464.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 257.9m over 1 stores 1.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -2m over 1 stores 65534.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral first: 9.7m over 2 stores 4.0.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 9.7m over 2 stores 4.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 9.7m over 2 stores 4m.
        /// </summary>
        internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((int)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is cast to short, truncating its fraction and throwing
        /// OverflowException outside -32768 to 32767, so 40000m fails. Both shorts then divide as
        /// int, so -32768m over -1 gives 32768 without overflow; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 100.9m over 3 divides 100 and stores 33.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 32768 wraps: -32768m over -1 stores -32768.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 1000m over 2 is 500, stored as 244.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Wraps: -10m over 5 stores 65534.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5.9m over 2 divides 5 and stores 2.0.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The small integral quotient is exact in float.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5.9m over 2 stores 2m.
        /// </summary>
        internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((short)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is cast to byte, truncating its fraction and throwing
        /// OverflowException below 0 or above 255, so -5m or 256m throws before dividing. The bytes
        /// then divide as int, with 0 throwing DivideByZeroException: 255.9m over 2 stores 127.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 200m over 3 stores 66.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient is 0 to 255, so the cast is exact.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Never above 255: 255m over 1 stores 255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact: 130.5m over 2 stores 65.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 5m over 2 stores 2.0.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 255.9m over 2 stores 127m.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((byte)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is cast to char, truncating its fraction and throwing
        /// OverflowException below 0 or above 65535, so -1m throws. The code units divide as int,
        /// with a zero code unit throwing DivideByZeroException: 65.5m over a char of value 2
        /// stores 32.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 65535m over a char of value 16 stores 4095.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low 16 bits: 65535m over a char of value 1 stores -1.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Low byte: 600m over a char of value 2 is 300, stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The quotient is 0 to 65535, so the cast is exact: 130m over a char of value 2 stores 65.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 65.5m over a char of value 2 stores 32.0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact in float.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = ((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Integral: 65.5m over a char of value 2 stores 32m.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((char)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is converted to double, rounding but never throwing, and the
        /// division is floating point, so a zero divisor gives infinity or NaN instead of
        /// DivideByZeroException. The cast truncates toward zero: 7.5m over 2.0 is 3.75, stored as
        /// 3.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: -7.5m over 2.0 stores -3.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Outside the short range is unspecified.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// 7.5m over -2.0 is -3.75, outside 0 to 255, so unspecified.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131m over 2.0 stores 65.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 7.5m over 0.0 stores positive infinity.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1m over 3.0 stores 0.33333334f.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The value passes through double, losing digits beyond its precision, and a zero divisor
        /// throws OverflowException here because the quotient is infinity or NaN.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(double)((double)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The decimal dividend is converted to float, rounding without throwing, and the division
        /// runs in float, so 16777217m over 1f computes 16777216. A zero divisor gives infinity or
        /// NaN, which the truncating cast leaves unspecified.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero: 7.5m over 2f stores 3.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Beyond the short range is unspecified.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Only 0 through 255 are defined: 511m over 2f stores 255.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation: 131m over 2f stores 65.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Exact widening: 1m over 10f stores about 0.10000000149011612.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored directly: 7.5m over 0f stores positive infinity.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// The value passes through float, keeping about 7 significant digits; NaN or infinity
        /// throws OverflowException.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(float)((float)col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Both are decimal, so the quotient is rounded to decimal's 28 to 29 significant digits; a
        /// zero divisor throws DivideByZeroException and a quotient beyond decimal's range throws
        /// OverflowException. The cast truncates toward zero and throws outside long: 7m over 2m is
        /// 3.5m, stored as 3.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Throws OverflowException rather than wrapping: 5000000000m over 1m throws.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Truncation toward zero, throwing outside -32768 to 32767: -7m over 2m stores -3.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Throws outside 0 to 255: 600m over 2m is 300 and throws, where the integral overloads
        /// wrap it to 44.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Throws below 0 or above 65535: 131m over 2m stores 65.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to the nearest double and never throws: 1m over 3m stores about
        /// 0.3333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Rounds to float: 1m over 3m stores 0.33333334f.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)(col1[i] / col2[i]);
            }
        }

        /// <summary>
        /// Stored as computed: 1m over 3m stores 0.3333333333333333333333333333.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)(col1[i] / col2[i]);
            }
        }
    }
}
