/*
 * Divides input columns row by row. For each of the first count rows, the first column's value is
 * the dividend, and it is divided in turn by the same row of each later column; the quotient is
 * stored in res. There is one Op override for each pairing of eight input element types (long,
 * int, short, byte, char, double, float, decimal) with the same eight result types, 64 in all, and
 * the compiler picks one from the array types passed in. Each operand is converted to the result
 * type before it is divided. So the result type's rules decide truncation, wrapping, rounding and
 * what a zero divisor does.
 */
using System;




namespace C1.DataEngine
{
    /// <summary>
    /// Declares no fields of its own. Each Op call reads only the values arrays and writes only
    /// res, so its outcome depends on nothing but its arguments.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class Div : Operation
    {
        /// <summary>
        /// Passes the column objects to the base constructor, then assigns _name. The assignment
        /// comes after the base constructor runs, so any value the base stored in _name is
        /// overwritten with "Div".
        /// </summary>
        public Div(Column[] columns, Column resultColumn) : base(columns, resultColumn)
        {
            _name = "Div";
        }
        /// <summary>
        /// Name-based form of the constructor above. It sets the same _name, so the two forms
        /// cannot be told apart by that field.
        /// </summary>
        public Div(string[] columns, string resultColumn) : base(columns, resultColumn)
        {
            _name = "Div";
        }
    
        #region Operators
        // Long
        internal override void Op(long[][] values, long[] res, int count)
        {
            // Preconditions: values holds at least one column, and every column and res hold at
            // least count entries, or indexing throws. Rows at count and beyond are left
            // untouched, and a count of 0 writes nothing.
            for (int i = 0; i < count; i++)
            {

                // The first column is the dividend. With only one column, each row is copied
                // unchanged.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    // Divisors are applied left to right, and integer division truncates toward
                    // zero at each step. For example, 100, 3, 2 gives 100/3 = 33, then 33/2 = 16.
                    // A zero divisor throws DivideByZeroException.
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // In the default unchecked context, the cast keeps only the low 32 bits of the
                // long, so 4294967297 becomes 1 before any division.
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    // Each divisor is narrowed the same way. A divisor of 4294967296 therefore
                    // becomes 0 and throws DivideByZeroException even though the long is not zero.
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Narrowing to short keeps the low 16 bits, so 65537 becomes 1.
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    // The compound assignment divides in int and casts the quotient back to short.
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The byte cast keeps the low 8 bits: 300 becomes 44 and -1 becomes 255. The same
                // applies to each divisor, so 256 turns into 0 and throws.
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // char is an unsigned 16-bit type, so -1 becomes 65535. Division then works on
                // these code values.
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The long converts implicitly to double and may lose precision above 2^53.
                // Division is floating point, so 7 and 2 give 3.5, and a zero divisor yields
                // infinity or NaN instead of throwing.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // float holds integers exactly only up to 2^24, so 16777217 is stored as 16777216
                // before dividing.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(long[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Every long fits decimal exactly, so only decimal division rounds. For example, 1
                // and 3 give 0.3333333333333333333333333333, and a zero divisor throws
                // DivideByZeroException.
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }

        // Int
        internal override void Op(int[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Widening from int is exact, so results match plain int division, including
                // truncation toward zero: -7 and 2 give -3.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // No conversion is needed. This is the same left-to-right truncating division as
                // the long overloads.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Only the low 16 bits survive, so 70000 becomes 4464.
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // int converts exactly to double, so 7 and 2 give 3.5 here, while the int-result
                // overload gives 3.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // int values above 2^24 may round when stored as float.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(int[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Conversion is exact. A zero divisor throws DivideByZeroException.
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }

        // Short
        internal override void Op(short[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // short widens exactly into long, int, double, float and decimal, so in those
                // overloads only the division itself can lose anything.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Division runs in int and is cast back. In an unchecked context, -32768 / -1
                // gives 32768, which wraps to -32768.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Negative shorts wrap: -1 becomes 255. A divisor of 256 becomes 0 and throws
                // DivideByZeroException.
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Negative shorts map to high char codes: -2 becomes 65534.
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(short[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }

        // Byte
        internal override void Op(byte[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The byte dividend widens exactly, and the cast on each divisor only widens too.
                // Results therefore match plain byte division: 200 and 3 give 66.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (long)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The division runs in int and is cast back. A quotient of non-negative values
                // never exceeds the dividend, so it always fits in a byte.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // byte has no implicit conversion to char, so the cast is required. Codes 0 to 255
                // map directly.
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // This is floating-point division: 1 / 0 gives positive infinity and 0 / 0 gives
                // NaN.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (double)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (float)values[j][i];
                }

            }
        }
        internal override void Op(byte[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }

        // Char
        internal override void Op(char[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The char's code value is the dividend, so 'A' (65) divided by 2 gives 32.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (long)values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Codes above 32767 wrap negative: char 65535 becomes short -1.
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Only the low 8 bits of each code survive.
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The division is computed in int and cast back to char. As with bytes, the
                // quotient never exceeds the dividend.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Code values are divided in floating point, so 'A' divided by 2 gives 32.5.
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= values[j][i];
                }

            }
        }
        internal override void Op(char[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }

        // Double
        internal override void Op(double[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The dividend and each divisor are truncated toward zero before dividing. So 7.9
                // and 2.5 become 7 and 2 and the result is 3, not 3.16. Any divisor strictly
                // between -1 and 1 becomes 0 and throws DivideByZeroException.
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (long)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Truncation happens first, as in the long overload, so a divisor of 0.5 becomes 0
                // and throws.
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Fractions are dropped before dividing, so 9.7 and 2.2 give 9 / 2 = 4.
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The cast is an identity conversion. This is plain double division, where
                // dividing by 0.0 gives infinity or NaN.
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (double)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Each operand is rounded to the nearest float first, so the whole division runs
                // in single precision.
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (float)values[j][i];
                }

            }
        }
        internal override void Op(double[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The inner cast to double changes nothing. Converting NaN, infinity or a
                // magnitude beyond decimal's range to decimal throws OverflowException.
                res[i] = (decimal)(double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)(double)values[j][i];
                }

            }
        }

        // Float
        internal override void Op(float[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Truncation comes before dividing, as with double inputs: 9.99f and 3.5f give 9 /
                // 3 = 3.
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (long)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // float widens exactly to double, so the quotient is computed in double precision.
                // 1f / 3f gives about 0.3333333333333333 rather than float's 0.33333334.
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (double)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The division stays in single precision, and division by zero gives infinity or
                // NaN.
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (float)values[j][i];
                }

            }
        }
        internal override void Op(float[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Converting a NaN or infinite float to decimal throws OverflowException.
                res[i] = (decimal)(float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)(float)values[j][i];
                }

            }
        }

        // Decimal
        internal override void Op(decimal[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Conversion from decimal truncates toward zero, so 7.9m and 2.5m become 7 and 2,
                // giving 3. It throws OverflowException when the value is outside long's range.
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (long)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (int)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Unlike the long-to-short overload, an out-of-range decimal such as 40000m throws
                // OverflowException instead of wrapping.
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (short)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // -1m throws OverflowException instead of becoming 255, as it would from long.
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (byte)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Values outside char's 0 to 65535 range throw OverflowException.
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (char)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // The decimal is converted to an approximate double. A zero decimal divisor gives
                // infinity or NaN here, not the exception the decimal-result overload throws.
                res[i] = (double)(double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (double)(double)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, float[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Both operands are rounded to float before dividing, so precision is single.
                res[i] = (float)(float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (float)(float)values[j][i];
                }

            }
        }
        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {

                // Both operands stay decimal, so only decimal rounding applies. For example, 10m /
                // 4m gives 2.5, and a zero divisor throws DivideByZeroException.
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] /= (decimal)values[j][i];
                }

            }
        }
        #endregion
    }
}
