/*
 * Computes row-by-row subtraction across several operand arrays, working from left to right, and
 * writes the results into one result array. There is an overload for every pairing of input
 * element type and result type among long, int, short, byte, char, double, float and decimal.
 * Overload resolution on the array types picks which one runs. In each overload, values[j][i] is
 * row i of operand j. Row i of res starts as operand 0 converted to the result type, and each
 * later operand is converted to that type before it is subtracted. Narrowing, wrapping and
 * truncation therefore happen per operand and per step, not once on the exact difference. Only the
 * first count rows are written, and no state is kept between calls.
 */
using System;
using System.Linq;
using C1.DataEngine.Util;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Subtract values from left to right, like 20-10-5
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class Subtract : Operation
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="columns">Columns with operands</param>
        /// <param name="resultColumn">Column to write results to</param>
        public Subtract(Column[] columns, Column resultColumn)
            : base(columns, resultColumn)
        {
            // Setting the name is the only state this class sets. Every Op overload below works
            // purely on its arguments.
            _name = "Subtract";
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="columns">Columns with operands</param>
        /// <param name="resultColumn">Column to write results to</param>
        public Subtract(string[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            // Both constructors leave _name with the same value, so naming the columns by string
            // or by Column object makes no difference to it.
            _name = "Subtract";
        }

        #region general overloading implementation

        /// <summary>
        /// Row i gets values[0][i] minus every later operand in order, so operands 20, 10 and 5
        /// give 20 - 10 - 5 = 5. res and every values[j] need at least count entries, or an
        /// IndexOutOfRangeException is thrown. A single operand is copied unchanged. When count is
        /// above zero and values has no arrays, values[0] throws.
        /// </summary>
        internal override void Op(long[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Seeding with operand 0 instead of zero is what makes operand 0 the minuend.
                // Starting from 0 would yield -(20 + 10 + 5) = -35 for the example above.
                res[i] = values[0][i];
                // j starts at 1 because operand 0 is already in res[i].
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - values[j][i];
                }
            }
        }

        /// <summary>
        /// Each long operand is narrowed to int before it is subtracted, so only its low 32 bits
        /// count in an unchecked context. 4294967306 (2^32 + 10) acts as 10.
        /// </summary>
        internal override void Op(long[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (int)values[j][i];
                }
            }
        }

        /// <summary>
        /// Both sides are promoted to int for the subtraction, and the outer cast narrows the
        /// difference back to short. In an unchecked context, -32768 - 1 wraps to 32767.
        /// </summary>
        internal override void Op(long[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// The byte subtraction is done in int, so 10 - 20 gives -10, which the cast turns into 246
        /// in an unchecked context.
        /// </summary>
        internal override void Op(long[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)(res[i] - (byte)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Each operand is cut to its low 16 bits as a char code before subtracting.
        /// </summary>
        internal override void Op(long[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    // The compound -= subtracts in int and converts back to char implicitly. A
                    // result below zero wraps, so 1 - 2 becomes 65535 in an unchecked context.
                    res[i] -= (char)values[j][i];
                }
            }
        }

        /// <summary>
        /// A long converts to double exactly only up to 2^53 in magnitude. Larger operands are
        /// rounded before the subtraction.
        /// </summary>
        internal override void Op(long[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (double)(res[i] - (double)values[j][i]);
                }
            }
        }

        /// <summary>
        /// A float holds every integer exactly only up to 2^24, so the operand 16777217 becomes
        /// 16777216 before it is subtracted.
        /// </summary>
        internal override void Op(long[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] -= (float)values[j][i];
                }
            }
        }

        /// <summary>
        /// Every long converts to decimal exactly, so the result is the exact difference.
        /// </summary>
        internal override void Op(long[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Operands widen to long before subtracting, so a difference that would overflow int is
        /// kept. int.MinValue - 1 gives -2147483649.
        /// </summary>
        internal override void Op(int[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (long)values[j][i];
                }
            }
        }

        /// <summary>
        /// The int casts change nothing here. int.MinValue - 1 wraps to int.MaxValue in an
        /// unchecked context.
        /// </summary>
        internal override void Op(int[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (int)(res[i] - (int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Only the low 16 bits of each int operand count in an unchecked context, so 65546 (65536
        /// + 10) acts as 10.
        /// </summary>
        internal override void Op(int[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }
        /// <summary>
        /// Each int keeps only its low 8 bits, so 300 acts as 44. A negative difference such as 3 -
        /// 5 becomes 254.
        /// </summary>
        internal override void Op(int[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((int)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    // The inner (byte) cast applies to each operand on its own, before the
                    // int-promoted subtraction and the outer narrowing.
                    res[i] = (byte)(res[i] - (byte)((int)values[j][i]));
                }
            }
        }

        /// <summary>
        /// A negative int operand becomes a high char code in an unchecked context, for example -1
        /// becomes 65535.
        /// </summary>
        internal override void Op(int[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] -= (char)values[j][i];
                }
            }
        }

        /// <summary>
        /// Every int converts to double exactly, so the only rounding can come from the subtraction
        /// itself once results pass 2^53.
        /// </summary>
        internal override void Op(int[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (double)values[j][i];
                }
            }
        }

        /// <summary>
        /// Ints beyond 2^24 in magnitude are rounded when converted to float, so 16777217 - 0 gives
        /// 16777216.
        /// </summary>
        internal override void Op(int[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (float)values[j][i];
                }
            }
        }

        /// <summary>
        /// Every int converts to decimal exactly.
        /// </summary>
        internal override void Op(int[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Widening short to long is exact, and no realistic number of short operands can overflow
        /// a long.
        /// </summary>
        internal override void Op(short[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (long)values[j][i];
                }
            }
        }

        /// <summary>
        /// Operands widen to int first, so 32767 - (-32768) = 65535 is kept instead of wrapping.
        /// </summary>
        internal override void Op(short[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (int)(res[i] - (int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Both operand casts go through int, but the difference is narrowed back to short. 32767 -
        /// (-1) = 32768 wraps to -32768 in an unchecked context.
        /// </summary>
        internal override void Op(short[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((int)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    // The inner (short)((int)x) round trip leaves the value unchanged. Only the
                    // outer cast can wrap.
                    res[i] = (short)(res[i] - (short)((int)values[j][i]));
                }
            }
        }

        /// <summary>
        /// A negative short operand keeps its low 8 bits, so -1 acts as 255 in an unchecked
        /// context.
        /// </summary>
        internal override void Op(short[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((int)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)(res[i] - (byte)(int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// A negative short becomes a high char code, so -5 acts as 65531.
        /// </summary>
        internal override void Op(short[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] -= (char)values[j][i];
                }
            }
        }

        /// <summary>
        /// Every short converts to double exactly.
        /// </summary>
        internal override void Op(short[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (double)(res[i] - (double)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every short lies within 2^24, so it converts to float exactly.
        /// </summary>
        internal override void Op(short[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (float)(res[i] - (float)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every short converts to decimal exactly.
        /// </summary>
        internal override void Op(short[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        /// <summary>
        /// byte operands are never negative, but the result can be: 5 - 10 gives -5.
        /// </summary>
        internal override void Op(byte[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (long)(res[i] - (long)values[j][i]);
                }
            }
        }

        /// <summary>
        /// The result is a signed int, so 5 - 10 stays -5 here as well.
        /// </summary>
        internal override void Op(byte[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (int)(res[i] - (int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Each byte fits in a short unchanged. Only a long chain of subtractions can push the
        /// difference past -32768 and wrap it.
        /// </summary>
        internal override void Op(byte[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Subtraction runs in int and is narrowed back to byte, so 3 - 5 becomes 254 in an
        /// unchecked context.
        /// </summary>
        internal override void Op(byte[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    // The explicit int casts only make visible the promotion that byte arithmetic
                    // already does.
                    res[i] = (byte)((int)res[i] - (int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// A negative difference wraps into the high char range, so 3 - 5 becomes 65534 in an
        /// unchecked context.
        /// </summary>
        internal override void Op(byte[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (char)((int)res[i] - (int)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every byte converts to double exactly.
        /// </summary>
        internal override void Op(byte[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = ((double)res[i] - (double)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every byte converts to float exactly.
        /// </summary>
        internal override void Op(byte[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (float)(res[i] - (float)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every byte converts to decimal exactly.
        /// </summary>
        internal override void Op(byte[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        /// <summary>
        /// char operands are subtracted as their UTF-16 code values, so 'a' - 'A' gives 97 - 65 =
        /// 32.
        /// </summary>
        internal override void Op(char[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (long)(res[i] - (long)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Works on code values as the long version does, and 'A' - 'a' gives -32.
        /// </summary>
        internal override void Op(char[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (int)(res[i] - (int)values[j][i]);
                }
            }
        }

        internal override void Op(char[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)((short)res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Only the low 8 bits of each char code count, so code 321 acts as 65.
        /// </summary>
        internal override void Op(char[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)((byte)res[i] - (byte)values[j][i]);
                }
            }
        }

        /// <summary>
        /// The subtraction runs in int and wraps back into char, so 'A' - 'B' becomes 65535 in an
        /// unchecked context.
        /// </summary>
        internal override void Op(char[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (char)((char)res[i] - (char)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every char code converts to double exactly.
        /// </summary>
        internal override void Op(char[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (double)(res[i] - (double)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every char code lies within 2^24, so it converts to float exactly.
        /// </summary>
        internal override void Op(char[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (float)(res[i] - (float)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Every char code converts to decimal exactly.
        /// </summary>
        internal override void Op(char[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Each double operand is truncated toward zero on its own before subtracting, so 5.2 - 1.9
        /// gives 5 - 1 = 4.
        /// </summary>
        internal override void Op(double[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (long)values[j][i];
                }
            }
        }

        /// <summary>
        /// Truncation is toward zero for negative operands too, so -2.7 acts as -2.
        /// </summary>
        internal override void Op(double[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (int)values[j][i];
                }
            }
        }

        /// <summary>
        /// Operand 0 goes straight from double to short, and later operands are truncated the same
        /// way before the difference is narrowed.
        /// </summary>
        internal override void Op(double[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Each operand is truncated to a whole number before the byte subtraction, so 3.9 acts as
        /// 3.
        /// </summary>
        internal override void Op(double[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)(res[i] - (byte)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Fractional operands are truncated before being taken as char codes, so 66.8 acts as 'B'
        /// (66).
        /// </summary>
        internal override void Op(double[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (char)(res[i] - (char)values[j][i]);
                }
            }
        }

        /// <summary>
        /// The casts change nothing. A NaN in any operand makes that row's result NaN.
        /// </summary>
        internal override void Op(double[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (double)((double)res[i] - (double)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Each operand is rounded to float before subtracting, so 100000001 acts as 100000000 and
        /// 100000001 - 100000000 gives 0.
        /// </summary>
        internal override void Op(double[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (Single)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (Single)values[j][i];
                }
            }
        }

        /// <summary>
        /// Converting NaN, an infinity or a double beyond decimal's range throws OverflowException,
        /// which stops the loop partway with earlier rows already written.
        /// </summary>
        internal override void Op(double[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (decimal)values[j][i];
                }
            }
        }

        /// <summary>
        /// Each float operand is truncated toward zero on its own, so 2.9f - 0.9f gives 2 - 0 = 2.
        /// </summary>
        internal override void Op(Single[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (long)values[j][i];
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero before the int subtraction, so -1.5f acts as -1.
        /// </summary>
        internal override void Op(Single[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (int)values[j][i];
                }
            }
        }

        /// <summary>
        /// Operand 0 is truncated straight to short. The difference is narrowed back to short after
        /// the int-promoted subtraction.
        /// </summary>
        internal override void Op(Single[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Fractional parts are dropped per operand before the byte subtraction, so 7.99f acts as
        /// 7.
        /// </summary>
        internal override void Op(Single[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)(res[i] - (byte)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Fractional parts are dropped before the operands are taken as char codes.
        /// </summary>
        internal override void Op(Single[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (char)(res[i] - (char)values[j][i]);
                }
            }
        }

        /// <summary>
        /// A float widens to double implicitly and exactly, but carries its binary value, so 0.1f
        /// becomes about 0.10000000149.
        /// </summary>
        internal override void Op(Single[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - values[j][i];
                }
            }
        }

        /// <summary>
        /// The casts change nothing here. The arithmetic stays in float.
        /// </summary>
        internal override void Op(Single[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (Single)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (Single)((Single)res[i] - (Single)values[j][i]);
                }
            }
        }

        /// <summary>
        /// NaN or an infinity in any operand throws OverflowException during the conversion to
        /// decimal.
        /// </summary>
        internal override void Op(Single[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (decimal)values[j][i];
                }
            }
        }

        /// <summary>
        /// Converting decimal to long truncates toward zero, so 7.9m acts as 7. An operand outside
        /// the long range throws OverflowException whether or not the context is checked.
        /// </summary>
        internal override void Op(decimal[][] values, long[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (long)values[j][i];
                }
            }
        }

        /// <summary>
        /// An operand outside the int range, such as 3000000000m, throws OverflowException. The int
        /// subtraction itself can still wrap in an unchecked context.
        /// </summary>
        internal override void Op(decimal[][] values, int[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (int)values[j][i];
                }
            }
        }

        /// <summary>
        /// An operand such as 40000m throws, but a difference of in-range operands wraps. 32767 -
        /// (-1) becomes -32768 in an unchecked context.
        /// </summary>
        internal override void Op(decimal[][] values, short[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (short)(res[i] - (short)values[j][i]);
                }
            }
        }

        /// <summary>
        /// A negative operand such as -1m throws OverflowException, while the difference 10 - 20 of
        /// valid operands wraps to 246.
        /// </summary>
        internal override void Op(decimal[][] values, byte[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (byte)(res[i] - (byte)values[j][i]);
                }
            }
        }

        /// <summary>
        /// Operands outside 0..65535 throw OverflowException, while a negative difference wraps
        /// into the high char range.
        /// </summary>
        internal override void Op(decimal[][] values, char[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (char)(res[i] - (char)values[j][i]);
                }
            }
        }

        /// <summary>
        /// decimal converts to the nearest double and never throws, but digits beyond double
        /// precision are lost.
        /// </summary>
        internal override void Op(decimal[][] values, double[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)((double)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (double)values[j][i];
                }
            }
        }

        /// <summary>
        /// Each decimal is rounded to the nearest float before subtracting, so large or many-digit
        /// values lose precision early.
        /// </summary>
        internal override void Op(decimal[][] values, Single[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (Single)((Single)values[0][i]);
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = res[i] - (Single)values[j][i];
                }
            }
        }

        /// <summary>
        /// Decimal subtraction is exact but throws OverflowException past decimal's range, so
        /// decimal.MinValue - 1 throws and leaves later rows unwritten.
        /// </summary>
        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                {
                    res[i] = (decimal)(res[i] - (decimal)values[j][i]);
                }
            }
        }

        #endregion
    }
}
