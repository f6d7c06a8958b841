/*
 * Adds two columns element by element: the first operand is always a byte array, the second is a
 * byte, char, double or float array, and each sum goes into a result array of the type the caller
 * passes. Overload resolution on the three array types picks one Op body, and every body has the
 * same two-branch shape. When akj is true, the body reads the sentinels of f[0], f[1] and g once
 * before its loop. Each element whose input matches its column's sentinel gets g's sentinel; the
 * others get the plain sum. Each loop rechecks akk before every element, and these methods only
 * read fields while writing to res.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each Op override fills res[0] through res[count - 1] from col1 and col2 at the same index,
	/// so count must not exceed any of the three array lengths or indexing throws
	/// IndexOutOfRangeException. C# promotes byte and char operands to int before +, so wrapping,
	/// truncation or rounding happens only at the cast into the result type.
	/// </summary>
	internal class AdditionBinary : BinaryOperation // addition
	{
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            // akj selects the null-aware branch; when it is false no element is compared with any
            // sentinel and every slot gets the sum.
            if (akj)
            {
                // A column whose AllowNull is false gets a sentinel of 0, but that sentinel is
                // never compared because && short-circuits on the false flag, so a real 0 in such
                // a column is added normally.
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                // The output sentinel is read from g.NullValue.b once, before the loop, rather
                // than on every element.
                int ald = this.g.NullValue.b;
                // akk is tested before each element rather than once per call, so if it turns true
                // the indices from there up to count keep whatever res held before.
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Example: f[0] allows nulls with sentinel 0 and f[1] does not, col1 = {0, 7},
                    // col2 = {3, 4}. The result is res = {ald, 11}. byte + byte is an int, so even
                    // 255 + 255 = 510 is exact.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? ald : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    // The plain branch stores the int sum unchanged; it ranges from 0 to 510, so
                    // it cannot overflow int.
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                short alg = this.g.NullValue.c;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // short holds up to 32767, so the byte + byte sum (at most 510) passes through
                    // the cast unchanged.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? alg : (short)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (short)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                sbyte alh = this.g.NullValue.d;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The sbyte cast keeps only the low 8 bits in an unchecked context: 100 + 50 =
                    // 150 stores -106, and any sum of 128 or more comes out negative.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? alh : (sbyte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    // Same 8-bit wrap as the null-aware branch: 255 + 255 = 510 stores -2.
                    res[alf] = (sbyte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                byte ali = this.g.NullValue.ByteValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The byte cast wraps modulo 256: 200 + 100 = 300 stores 44, while sums up to
                    // 255 are kept exactly.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? ali : (byte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (byte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                char alj = this.g.NullValue.CharValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The sum is at most 510, so the char cast keeps the numeric value exactly: 65
                    // + 1 stores 'B'.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? alj : (char)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (char)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                double alk = this.g.NullValue.DoubleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The int sum converts exactly to double; only g's DoubleValue sentinel
                    // replaces it for matching elements.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? alk : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                float all = this.g.NullValue.SingleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // float represents every integer up to 2^24 exactly, so each sum from 0 to 510
                    // is stored without rounding.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? all : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0, alc = ago ? f[1].NullValue.ByteValue : (byte)0;
                decimal alm = this.g.NullValue.i;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The int sum converts implicitly and exactly to decimal; the sentinel comes
                    // from g.NullValue.i.
                    res[ale] = agn && alb == col1[ale] || ago && alc == col2[ale] ? alm : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        /// <summary>
        /// From here the second operand is char. A char also promotes to int, so byte + char is an
        /// int from 0 to 65790, which long and int results hold exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                // col2 elements are compared with aln by exact UTF-16 code unit, with no case or
                // culture rules.
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                long alo = this.g.NullValue.a;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Example: col1 = 10 and col2 = 'A' (65) store 75, unless f[0] allows nulls
                    // and alb is 10, or f[1] allows nulls and aln is 'A'; then alo is stored.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alo : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                int ald = this.g.NullValue.b;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The int result never exceeds 65790, so the store is exact in both branches.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? ald : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                short alg = this.g.NullValue.c;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The short cast wraps once the sum passes 32767: 255 + (char)40000 = 40255
                    // stores -25281.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alg : (short)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (short)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                sbyte alh = this.g.NullValue.d;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Only the low 8 bits survive: 10 + 'A' = 75 stays 75, but 100 + 'd' (100) =
                    // 200 stores -56.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alh : (sbyte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (sbyte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                byte ali = this.g.NullValue.ByteValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The byte cast wraps modulo 256: 10 + 'A' = 75 is kept, while 200 + 'd' = 300
                    // stores 44.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? ali : (byte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (byte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                char alj = this.g.NullValue.CharValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The char cast wraps modulo 65536: 255 + (char)65535 = 65790 stores
                    // (char)254.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alj : (char)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (char)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                double alk = this.g.NullValue.DoubleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Every sum up to 65790 is exact in double, and in float in the next overload
                    // as well.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alk : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                float all = this.g.NullValue.SingleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? all : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                char aln = ago ? f[1].NullValue.CharValue : (char)0;
                decimal alm = this.g.NullValue.i;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The int sum converts exactly to decimal; g.NullValue.i supplies the
                    // replacement for matching elements.
                    res[ale] = agn && alb == col1[ale] || ago && aln == col2[ale] ? alm : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }

        /// <summary>
        /// From here the second operand is double. The byte widens to double, and the cast to long
        /// truncates toward zero: 2 + 3.7 = 5.7 stores 5, and 2 + -3.7 = -1.7 stores -1.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                // Matching uses exact double equality, so 0.1 + 0.2 style rounding differences
                // never match. A NaN sentinel would match no element, since NaN == NaN is false.
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                long alo = this.g.NullValue.a;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // In an unchecked context, a NaN sum or one outside long's range converts to
                    // an unspecified value rather than throwing.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alo : (long)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (long)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                int ald = this.g.NullValue.b;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Truncation toward zero again: 1 + 0.99 = 1.99 stores 1, and 0 + -0.5 stores
                    // 0.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? ald : (int)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (int)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                short alg = this.g.NullValue.c;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The fraction is dropped first, then the value must fit short: 1 + 32766.9
                    // stores 32767.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alg : (short)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (short)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                sbyte alh = this.g.NullValue.d;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // 100 + 27.9 = 127.9 stores 127. A sum of 128 or more is outside sbyte's
                    // range, and its unchecked result is unspecified.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alh : (sbyte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (sbyte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                byte ali = this.g.NullValue.ByteValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // 0 + 255.5 = 255.5 stores 255 after truncation; negative sums above -1 such
                    // as -0.5 store 0.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? ali : (byte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (byte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                char alj = this.g.NullValue.CharValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The double goes through ushort first, so the char gets the truncated 16-bit
                    // value: 64 + 1.5 = 65.5 stores 'A'.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alj : (char)(ushort)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (char)(ushort)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                double alk = this.g.NullValue.DoubleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The sum is already a double, so the explicit cast changes nothing; the only
                    // choice per element is the sum or alk.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alk : (double)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (double)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                float all = this.g.NullValue.SingleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The double sum is rounded to the nearest float: 1 + 0.1 stores the float
                    // closest to 1.1, which is not exactly 1.1.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? all : (float)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (float)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                double alp = ago ? f[1].NullValue.DoubleValue : 0;
                decimal alm = this.g.NullValue.i;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Converting double to decimal throws OverflowException for NaN, infinities or
                    // magnitudes beyond decimal's range, so such an element stops the call with
                    // earlier slots already written.
                    res[ale] = agn && alb == col1[ale] || ago && alp == col2[ale] ? alm : (decimal)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (decimal)(col1[alf] + col2[alf]);
                }
            }
        }

        /// <summary>
        /// From here the second operand is float. The byte converts to float and the sum is
        /// computed in float before truncation: 3 + 0.5f stores 3, and 1 + 16777216f rounds to
        /// 16777216 before the cast.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                // The float sentinel is compared with exact float equality against each col2
                // element.
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                long alo = this.g.NullValue.a;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? alo : (long)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (long)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, int[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                int ald = this.g.NullValue.b;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // Truncation toward zero: 5 + -0.25f = 4.75 stores 4.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? ald : (int)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (int)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, short[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                short alg = this.g.NullValue.c;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // 10 + 2.9f = 12.9 stores 12; sums outside short's range give an unspecified
                    // unchecked result.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? alg : (short)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (short)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                sbyte alh = this.g.NullValue.d;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // 100 + 27.5f stores 127; sums of 128 or more fall outside sbyte and give an
                    // unspecified unchecked result.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? alh : (sbyte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (sbyte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                byte ali = this.g.NullValue.ByteValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // 200 + 55.9f = 255.9 stores 255; sums of 256 or more fall outside byte's
                    // range.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? ali : (byte)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (byte)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, char[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                char alj = this.g.NullValue.CharValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The ushort step yields a 16-bit value before it becomes a char: 64 + 1.5f
                    // stores 'A'.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? alj : (char)(ushort)(col1[ale] + col2[ale]);
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    res[alf] = (char)(ushort)(col1[alf] + col2[alf]);
                }
            }
        }

        internal override void Op(byte[] col1, float[] col2, double[] res, int count)
        {
            if (akj)
            {
                bool agn = f[0].AllowNull, ago = f[1].AllowNull;
                byte alb = agn ? f[0].NullValue.ByteValue : (byte)0;
                float alq = ago ? f[1].NullValue.SingleValue : 0;
                double alk = this.g.NullValue.DoubleValue;
                for (int ale = 0; ale < count && !akk; ++ale)
                {
                    // The float sum widens to double exactly, so float rounding carries over: 0 +
                    // 0.1f stores about 0.10000000149, not 0.1.
                    res[ale] = agn && alb == col1[ale] || ago && alq == col2[ale] ? alk : col1[ale] + col2[ale];
                }
            }
            else
            {
                for (int alf = 0; alf < count && !akk; ++alf)
                {
                    // The sum is computed in float first, so 1 + 16777216f stores 16777216.0 here
                    // too, not 16777217.0.
                    res[alf] = col1[alf] + col2[alf];
                }
            }
        }
	}


	
}
