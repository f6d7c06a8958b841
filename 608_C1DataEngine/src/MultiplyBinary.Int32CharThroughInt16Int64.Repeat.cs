/*
 * Multiplies two input columns element by element into a result column, with one Op overload for
 * each combination of input and result element types. Each overload computes res[i] from col1[i]
 * and col2[i] for i from 0 up to count. When HasNull is set, an element whose operand equals that
 * operand's NullValue taken from f[0] or f[1] gets the NullValue held by g instead of a product.
 * Otherwise the product is converted to the result type by the usual C# numeric rules. All loops
 * stop early once forceStop becomes true, so res may be only partly written.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Every overload has the same two-branch shape and differs only in how the product is formed
	/// and narrowed, so a change to null or stop handling must be repeated in each one.
	/// </summary>
	internal class MultiplyBinary : BinaryOperation
	{
		#region Operation
		// int, char
		internal override void Op(int[] col1, char[] col2, double[] res, int count)
		{
			// Without HasNull the else branch multiplies with no sentinel tests at all, so
			// sentinel values in the inputs are multiplied like any other number.
			if (HasNull)
			{
				// Each operand is checked for its sentinel only if its own AllowNull is set; a
				// nullable left column with a non-nullable right column tests col1 only.
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				// The 0 used when a side does not allow null is never compared, because the
				// matching cnull flag short-circuits the test before c0 or c1 is read.
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				char c1 = cnull1 ? this.f[1].NullValue.ch : (char)0;
				// The result sentinel is read once before the loop rather than per element.
				double cr = this.g.NullValue.dbl;
				// forceStop is tested before each element, so if it turns true mid-run, res keeps
				// whatever it held from index i onward.
				for (int i = 0; i < count && !forceStop; i++)
				{
					// A sentinel on either side wins: with f[0] sentinel -1, the pair (-1, 'A')
					// yields cr, not -65.
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The char operand is promoted to int, and the product is formed in 32 bits
					// before it is widened: 1000 * 'A' (65) gives 65000, stored as 65000.0.
					res[i] = col1[i] * col2[i];
				}
			}
		}
		// int, char
		internal override void Op(int[] col1, char[] col2, float[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				char c1 = cnull1 ? this.f[1].NullValue.ch : (char)0;
				// The result sentinel is the float member of g.NullValue, matching the res element
				// type.
				float cr = this.g.NullValue.flt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The int product converts implicitly to float, which holds integers exactly
					// only up to 2^24: a product of 16777217 is stored as 16777216f.
					res[i] = col1[i] * col2[i];
				}
			}
		}
		// int, char
		internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				char c1 = cnull1 ? this.f[1].NullValue.ch : (char)0;
				// Here the sentinel written on a match is the decimal member of g.NullValue.
				decimal cr = this.g.NullValue.dec;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// int converts to decimal exactly, so the stored value equals the 32-bit int
					// product.
					res[i] = col1[i] * col2[i];
				}
			}
		}

		// int, double
		internal override void Op(int[] col1, double[] col2, long[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				// The sentinel test on the double side is exact equality; a value that differs
				// from c1 by any amount is multiplied normally.
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				long cr = this.g.NullValue.lng;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// col1[i] is widened to double, and the cast to long truncates toward zero: 3
					// * 2.5 = 7.5 stores 7, and -3 * 2.5 stores -7.
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, int[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// On a sentinel match this overload writes the int member of g.NullValue.
				int cr = this.g.NullValue.idx;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is truncated toward zero as in the long overload: 5 * 1.9
					// = 9.5 stores 9.
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, short[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The short member of g.NullValue is the value written when either input is its
				// sentinel.
				short cr = this.g.NullValue.shr;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is converted straight to short with truncation: 4 * 2.75
					// = 11.0 stores 11.
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The sbyte member of g.NullValue is written in place of the product on a sentinel
				// match.
				sbyte cr = this.g.NullValue.sb;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is cast directly to sbyte: 7 * 1.5 = 10.5 stores 10.
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, byte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The byte member of g.NullValue is written in place of the product on a sentinel
				// match.
				byte cr = this.g.NullValue.bt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is cast directly to byte: 9 * 2.5 = 22.5 stores 22.
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, char[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The char member of g.NullValue is written in place of the product on a sentinel
				// match.
				char cr = this.g.NullValue.ch;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is truncated to a char code: 13 * 5.0 = 65.0 stores 'A'.
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, double[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				double cr = this.g.NullValue.dbl;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The product is already double after col1[i] is widened, so the cast changes
					// nothing: 3 * 2.5 stores 7.5.
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, float[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The float member of g.NullValue is written in place of the product on a sentinel
				// match.
				float cr = this.g.NullValue.flt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The double product is rounded to the nearest float, so digits beyond float
					// precision are lost.
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		// int, double
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				double c1 = cnull1 ? this.f[1].NullValue.dbl : 0;
				// The decimal member of g.NullValue is written in place of the product on a
				// sentinel match.
				decimal cr = this.g.NullValue.dec;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The explicit double-to-decimal conversion throws OverflowException for NaN,
					// infinity or a magnitude beyond decimal's range, which ends the loop with res
					// only partly written.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		// int, float
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				// The float sentinel is compared with exact float equality, just like the double
				// sentinel in the int, double overloads.
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				long cr = this.g.NullValue.lng;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// col1[i] is converted to float, so the product has only float precision
					// before the cast: 16777217 * 1f becomes 16777216f and stores 16777216.
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The int member of g.NullValue is written in place of the product on a sentinel
				// match.
				int cr = this.g.NullValue.idx;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is truncated toward zero: 3 * 2.5f = 7.5f stores 7.
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The short member of g.NullValue is written in place of the product on a sentinel
				// match.
				short cr = this.g.NullValue.shr;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is cast to short with truncation, so 6 * 1.5f = 9.0f
					// stores 9.
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The sbyte member of g.NullValue is written in place of the product on a sentinel
				// match.
				sbyte cr = this.g.NullValue.sb;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is truncated and cast to sbyte: 5 * 2.5f = 12.5f stores
					// 12.
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The byte member of g.NullValue is written in place of the product on a sentinel
				// match.
				byte cr = this.g.NullValue.bt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is truncated and cast to byte: 10 * 2.5f = 25.0f stores
					// 25.
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The char member of g.NullValue is written in place of the product on a sentinel
				// match.
				char cr = this.g.NullValue.ch;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is truncated to a char code, for example 13 * 5f stores
					// 'A' (65).
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The double member of g.NullValue is written in place of the product on a
				// sentinel match.
				double cr = this.g.NullValue.dbl;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The multiply happens in float and only the result is widened to double, so 3
					// * 0.1f stores the float product, not the double value 0.3.
					res[i] = col1[i] * col2[i];
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The float member of g.NullValue is written in place of the product on a sentinel
				// match.
				float cr = this.g.NullValue.flt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// Both operands are already float here, so the cast only restates the
					// product's type.
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		// int, float
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				float c1 = cnull1 ? this.f[1].NullValue.flt : 0;
				// The decimal member of g.NullValue is written in place of the product on a
				// sentinel match.
				decimal cr = this.g.NullValue.dec;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The float product is converted to decimal, which throws OverflowException
					// for NaN, infinity or a value outside decimal's range.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				// The decimal sentinel is compared by value, so 2.0m and 2m both match a sentinel
				// of 2.
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				long cr = this.g.NullValue.lng;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (long)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// col2[i] is first truncated to int, which throws OverflowException outside
					// int's range, and the multiply is then 32-bit: 3 * 2.7m becomes 3 * 2 = 6
					// before widening to long.
					res[i] = (long)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The int member of g.NullValue is written in place of the product on a sentinel
				// match.
				int cr = this.g.NullValue.idx;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (int)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The fraction of col2[i] is dropped before multiplying: 4 * 1.9m stores 4,
					// not 7.
					res[i] = (int)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The short member of g.NullValue is written in place of the product on a sentinel
				// match.
				short cr = this.g.NullValue.shr;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (short)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The int product of col1[i] and truncated col2[i] is cast to short, so 5 *
					// 3.5m stores 15.
					res[i] = (short)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The sbyte member of g.NullValue is written in place of the product on a sentinel
				// match.
				sbyte cr = this.g.NullValue.sb;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (sbyte)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The int product is narrowed to sbyte after col2[i] is truncated: 6 * 2.9m
					// stores 12.
					res[i] = (sbyte)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The byte member of g.NullValue is written in place of the product on a sentinel
				// match.
				byte cr = this.g.NullValue.bt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (byte)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The int product is narrowed to byte after col2[i] is truncated: 7 * 3.2m
					// stores 21.
					res[i] = (byte)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The char member of g.NullValue is written in place of the product on a sentinel
				// match.
				char cr = this.g.NullValue.ch;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (char)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The int product becomes a char code after col2[i] is truncated: 13 * 5.8m
					// stores 'A'.
					res[i] = (char)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The double member of g.NullValue is written in place of the product on a
				// sentinel match.
				double cr = this.g.NullValue.dbl;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The multiply here is decimal, keeping the fraction: 3 * 2.7m = 8.1m stores
					// 8.1; decimal multiplication throws OverflowException if the product exceeds
					// decimal's range.
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The float member of g.NullValue is written in place of the product on a sentinel
				// match.
				float cr = this.g.NullValue.flt;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (float)(col1[i] * (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// Unlike the double and decimal results, col2[i] is truncated to int before
					// multiplying, so 3 * 2.7m stores 6f rather than 8.1f.
					res[i] = (float)(col1[i] * (int)col2[i]);
				}
			}
		}
		// int, decimal
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				int c0 = cnull0 ? this.f[0].NullValue.idx : 0;
				decimal c1 = cnull1 ? this.f[1].NullValue.dec : 0;
				// The decimal member of g.NullValue is written in place of the product on a
				// sentinel match.
				decimal cr = this.g.NullValue.dec;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// col1[i] converts to decimal exactly, and the product keeps the fraction: 3 *
					// 2.7m stores 8.1m.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		// short, long
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				// The left sentinel is the short member of NullValue and is compared after both
				// sides are promoted to int.
				short c0 = cnull0 ? this.f[0].NullValue.shr : (short)0;
				long c1 = cnull1 ? this.f[1].NullValue.lng : 0;
				long cr = this.g.NullValue.lng;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// col1[i] is promoted to long and the product is 64-bit: 300 * 10000000000L
					// stores 3000000000000.
					res[i] = col1[i] * col2[i];
				}
			}
		}
		// short, long
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				short c0 = cnull0 ? this.f[0].NullValue.shr : (short)0;
				long c1 = cnull1 ? this.f[1].NullValue.lng : 0;
				// The int member of g.NullValue is written in place of the product on a sentinel
				// match.
				int cr = this.g.NullValue.idx;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The long product is narrowed to int; in an unchecked context only its low 32
					// bits are kept, so it stores the exact value only if the product fits in int,
					// as 2 * 3L = 6 does.
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		// short, long
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (HasNull)
			{
				bool cnull0 = this.f[0].AllowNull;
				bool cnull1 = this.f[1].AllowNull;
				short c0 = cnull0 ? this.f[0].NullValue.shr : (short)0;
				long c1 = cnull1 ? this.f[1].NullValue.lng : 0;
				// The short member of g.NullValue is written in place of the product on a sentinel
				// match.
				short cr = this.g.NullValue.shr;
				for (int i = 0; i < count && !forceStop; i++)
				{
					if ((cnull0 && c0 == col1[i]) || (cnull1 && c1 == col2[i]))
						res[i] = cr;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !forceStop; i++)
				{
					// The long product is narrowed to short, keeping only the low 16 bits in an
					// unchecked context; 100 * 200L = 20000 fits and stores 20000.
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
	}
}
