/*
 * Computes, row by row, the product of several numeric operand columns and stores it in one result
 * column. Each Op overload pairs one source element type with one result element type. For every
 * row below count, it seeds the result with the first column's value converted to the result type,
 * then multiplies in each later column's value in column order, also converted first. Because
 * every factor is converted before multiplying, all arithmetic runs in the result type's range and
 * precision rather than the source's. The overloads share no state: they read only the passed
 * arrays and write only res.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class Multiply : Operation
	{
		/// <summary>
		/// Takes the operand and result columns as Column objects and hands them to the Operation
		/// base. Both constructors set the same operation name.
		/// </summary>
		public Multiply(Column[] columns, Column resultColumn)
			: base(columns, resultColumn)
		{
			this._name = "Multiply";
		}

		/// <summary>
		/// Name-based form of the constructor above; what the names are matched against is left to
		/// the Operation base.
		/// </summary>
		public Multiply(string[] columns, string resultColumn)
			: base(columns, resultColumn)
		{
			this._name = "Multiply";
		}

		/// <summary>
		/// Every overload has these preconditions. values must hold at least one column, because
		/// values[0] is read whenever count is positive; an empty array throws
		/// IndexOutOfRangeException. Every column and res must have at least count elements. With
		/// count zero nothing is read or written. Entries of res below count are overwritten, so
		/// res needs no clearing, and entries at or beyond count are left as they were.
		/// </summary>
		internal override void Op(long[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Seeding with the first column instead of starting from 1 means a single operand
				// column is simply copied into res after conversion.
				res[i] = (long)values[0][i];

				// Columns are multiplied left to right. When arithmetic is unchecked (the C#
				// default), an overflowing long product wraps: 2^62 times 4 is stored as 0.
				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		/// <summary>
		/// Each long factor is narrowed to int before multiplying, so only its low 32 bits take
		/// part. For example, 4294967297 (2^32 + 1) becomes 1, and a row holding 4294967297 and 3
		/// yields 3.
		/// </summary>
		internal override void Op(long[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(long[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// For short, byte and char results the compound multiply computes in int and
					// converts back after each column, so truncation happens at every step, not
					// only at the end.
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(long[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// A byte result keeps only the low 8 bits at every step. For example, 20 times
					// 20 is 400 and is stored as 144; a further factor of 2 gives 288, stored as
					// 32.
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(long[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// A char result holds 0 to 65535. When unchecked, a source value of -1
					// converts to 65535, and products wrap modulo 65536.
					res[i] *= (char)values[k][i];
				}
			}
		}

		/// <summary>
		/// Converting to double before multiplying means no integer wrap can occur. Longs beyond
		/// 2^53 lose low-order digits, and a product past double's range becomes infinity.
		/// </summary>
		internal override void Op(long[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(long[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// float has a 24-bit significand, so longs above 2^24 may be rounded on
					// conversion; for example, 16777217 becomes 16777216.
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(long[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Converting a long to decimal is exact. Decimal multiplication throws
				// OverflowException rather than wrapping once a product passes decimal's range of
				// about 7.9e28.
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Same-type casts change nothing here, so this is plain int multiplication;
					// unchecked, 65536 times 65536 wraps to 0.
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(int[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Widening short to long is exact, so the result can only overflow once the
					// running product exceeds long's range.
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Short products wrap at each step: 300 times 300 is 90000 in int, which is
					// stored as 24464.
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(short[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Byte sources are 0 to 255 and widen exactly. Overflow depends only on how
					// many columns are multiplied and the size of their values.
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Even two byte values can exceed short: 255 times 255 is 65025, which is
					// stored as -511.
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(byte[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// A char contributes its numeric code unit. For example, 'A' and 'B' multiply
					// as 65 times 66, giving 4290.
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(char[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// The double-to-long conversion drops the fraction toward zero, so 2.9 becomes 2
				// and -2.9 becomes -2. Each factor is truncated separately: 2.5 and 2.5 give 2
				// times 2, which is 4, not 6 from 6.25. The inner double cast is an identity
				// conversion.
				res[i] = (long)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// IEEE rules apply: a NaN in any column makes the product NaN, and 0 times
				// infinity is also NaN.
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Each double is rounded to float before multiplying, so the result may differ
				// from the double product rounded once at the end.
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(double[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Converting a double to decimal throws OverflowException for NaN, infinity, or a
				// magnitude beyond decimal's range. Very small magnitudes become 0.
				res[i] = (decimal)(double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)(double)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (long)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Truncation toward zero applies to float sources as well: 3.99f gives 3.
				res[i] = (int)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (char)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// float widens to double exactly. The product is then computed at double
				// precision, so it can differ from a product computed in float.
				res[i] = (double)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (double)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (float)values[k][i];
				}
			}
		}

		internal override void Op(float[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// The same decimal-conversion rules as for double apply to float, including
				// OverflowException for NaN or infinity.
				res[i] = (decimal)(float)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)(float)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Converting a decimal to long truncates toward zero and throws OverflowException
				// when the value is out of range, whether or not arithmetic is checked. The
				// multiply itself still follows long's wrap rules.
				res[i] = (long)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (long)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, int[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (int)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (int)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, short[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (short)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (short)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, byte[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (byte)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Decimal-to-byte conversion accepts values from just above -1 to just below
					// 256. For example, 255.9 becomes 255 and -0.5 becomes 0, but 256 throws
					// OverflowException.
					res[i] *= (byte)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, char[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// A char result throws OverflowException on conversion for any decimal value that
				// truncates outside 0 to 65535.
				res[i] = (char)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (char)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, double[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (double)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Each decimal is rounded to the nearest double, and the product then follows
					// double rules, so overflow yields infinity rather than an exception.
					res[i] *= (double)(decimal)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, float[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				res[i] = (float)(decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					// Same path as the double result, but rounded to float's narrower precision
					// and range.
					res[i] *= (float)(decimal)values[k][i];
				}
			}
		}

		internal override void Op(decimal[][] values, decimal[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Decimal products are exact within range, and the scales combine; for example,
				// 1.5 times 2.25 gives 3.375. A product beyond about 7.9e28 throws
				// OverflowException.
				res[i] = (decimal)values[0][i];

				for (int k = 1; k < values.Length; k++)
				{
					res[i] *= (decimal)values[k][i];
				}
			}
		}
	}
}
