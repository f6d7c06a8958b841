/*
 * Computes the row-by-row remainder of two numeric columns. ModBinary extends BinaryOperation and
 * supplies Op overloads that each take an Int64 first column, a second column of Int64, Int32,
 * Int16 or SByte, and a result array of some element type. Every overload walks the first count
 * rows and writes col1[i] % col2[i], converted to the result type, into res[i]. When the inherited
 * NullHandling flag is set, a row whose operand equals that argument's NullValue sentinel gets the
 * result column's NullValue instead. Each loop polls EvalTimeouted on every row and stops early,
 * leaving later rows of res untouched.
 */
using System;


namespace C1.DataEngine
{
	/// <summary>
	/// Remainder operator over two column arguments. Args[0] describes the dividend column and
	/// Args[1] the divisor column, matching col1 and col2 in every Op overload. Result describes
	/// the output column, whose NullValue fills null rows.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Builds a bound operation from the two operand columns and the result column name, hands
		/// them to BinaryOperation, and tags the operation with the name ModBinary.
		/// </summary>
		public ModBinary(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			this.Name = "ModBinary";
		}

		/// <summary>
		/// Sets only Name. The Op overloads read Args[0], Args[1] and Result when NullHandling is
		/// on, so those must be in place before such a call.
		/// </summary>
		public ModBinary()
		{
			this.Name = "ModBinary";
		}

		#region binary

		/// <summary>
		/// Same-width case: the Int64 remainder is stored as is. C# % truncates toward zero and
		/// takes the sign of the dividend, so -7 % 3 gives -1 and 7 % -3 gives 1.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Int64[] res, int count)
		{
			// NullHandling chooses between a sentinel-aware loop and a plain loop, so the per-row
			// null tests are paid only when the operation asks for them.
			if (NullHandling)
			{
				// AllowNull decides, per argument, whether its sentinel is compared at all. For a
				// column that does not allow nulls, no row maps to the null result, even if its
				// value equals some sentinel.
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				// The 0 used when nulls are not allowed is only a placeholder. The && in the row
				// test short-circuits on the false flag, so n1 and n2 are compared only when their
				// flag is true.
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				// The result sentinel is read once, before the loop, rather than on every row.
				Int64 rVal = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count; i++)
				{
					// Polled before each row. On timeout the loop breaks, and res[i] onward keeps
					// whatever it held, so the output is partial unless the timeout state is
					// checked.
					if (EvalTimeouted)
						break;

					// && binds tighter than ||, so this reads as (first operand is null) or
					// (second operand is null), and either one yields the null result. The test
					// runs before %, so a divisor row equal to its sentinel never reaches the
					// division.
					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						// Reached only when neither operand is a sentinel. An ordinary zero
						// divisor here throws DivideByZeroException, and rows before it stay
						// written.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				// Without null handling every row is divided, including rows holding sentinel
				// values, which are treated as ordinary numbers.
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// The remainder is computed in Int64 and then narrowed. Its magnitude is below the
		/// divisor's, so it fits Int32 only for divisors up to 2^31 in magnitude. Otherwise, in an
		/// unchecked context, the cast keeps the low 32 bits: 5000000000 % 6000000000 = 5000000000
		/// becomes 705032704.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Int32 rVal = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int32)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int32)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowed to Int16, so only remainders in -32768..32767 survive unchanged. For example,
		/// 200000 % 150000 = 50000 becomes -15536 in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Int16 rVal = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowed to SByte (-128..127). 1000 % 300 = 100 fits, while 1000 % 600 = 400 keeps only
		/// its low byte and becomes -112 in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, SByte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				SByte rVal = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (SByte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte results are unsigned, so a negative remainder wraps in an unchecked context: -7 % 3
		/// = -1 becomes 255. Remainders in 0..255 are stored exactly.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Byte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Byte rVal = this.Result.NullValue.Byte;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The remainder is stored as a UTF-16 code unit. Values 0..65535 map directly, while -1
		/// becomes U+FFFF in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Char[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Char rVal = this.Result.NullValue.Char;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer remainder is taken first and then converted to Double, so 7 % 2 stores 1.0,
		/// never a fractional remainder. Magnitudes beyond 2^53 can round.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Double[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Double rVal = this.Result.NullValue.Double;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// As in the Double case but into Single, whose 24-bit significand rounds large remainders:
		/// 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Single[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Single rVal = this.Result.NullValue.Single;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// The explicit Decimal conversion is exact for every Int64, so only the integer remainder
		/// rules shape the result.
		/// </summary>
		internal override void Op(Int64[] col1, Int64[] col2, Decimal[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int64 n2 = t2Null ? this.Args[1].NullValue.Int64Value : 0;
				Decimal rVal = this.Result.NullValue.Decimal;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The Int32 divisor is widened to Int64 for %, so the computation stays 64-bit. n2 keeps
		/// Int32 type to match col2's elements in the sentinel test.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Int64[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				// The divisor sentinel is read as Int32Value and compared against col2 at its own
				// width.
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Int64 rVal = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Here the narrowing never changes the value: |remainder| &lt; |divisor| ≤ 2147483648, so
		/// the remainder lies within Int32. For example, 10000000000 % -2147483648 = 1410065408.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Int32[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Int32 rVal = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int32)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int32)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Int32 divisors can leave remainders outside Int16, and the cast truncates those in an
		/// unchecked context. With a divisor magnitude of at most 32768, the remainder always fits.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Int16[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Int16 rVal = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The value is unchanged only when the remainder lies in -128..127, which any divisor of
		/// magnitude at most 128 guarantees.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, SByte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				SByte rVal = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (SByte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Only remainders in 0..255 survive unchanged. Because the sign follows the dividend, a
		/// negative col1 row wraps: -300 % 1000 = -300 becomes 212 in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Byte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Byte rVal = this.Result.NullValue.Byte;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Remainders in 0..65535 map to the matching code unit, so 65 % 100 = 65 stores 'A'.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Char[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Char rVal = this.Result.NullValue.Char;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// A 64-bit dividend divided by a widened Int32 divisor leaves a remainder below 2^31 in
		/// magnitude, so the Double conversion here is always exact.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Double[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Double rVal = this.Result.NullValue.Double;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Remainders can reach 2147483647 in magnitude, beyond Single's exact integer range of
		/// 2^24, so large ones round to the nearest representable float.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Single[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Single rVal = this.Result.NullValue.Single;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal holds every Int64 exactly. Apart from that, the sentinel path and the plain path
		/// mirror the Int64 result case.
		/// </summary>
		internal override void Op(Int64[] col1, Int32[] col2, Decimal[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int32 n2 = t2Null ? this.Args[1].NullValue.Int32Value : (Int32)0;
				Decimal rVal = this.Result.NullValue.Decimal;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The Int16 divisor is widened to Int64 for the division. Its sentinel is read as
		/// Int16Value and compared against col2 at Int16 width.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Int64[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Int64 rVal = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// With an Int16 divisor the remainder magnitude is at most 32767, so the Int32 cast never
		/// alters it.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Int32[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Int32 rVal = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int32)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int32)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// A remainder by an Int16 divisor lies in -32767..32767, so the Int16 cast preserves it.
		/// For example, -100000 % 300 = -100.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Int16[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Int16 rVal = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Only divisors of magnitude up to 128 guarantee a value in SByte range. 5000 % 3000 =
		/// 2000, whose low byte gives -48 in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, SByte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				SByte rVal = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (SByte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// In an unchecked context Byte keeps the low eight bits. 700 % 600 = 100 fits, while -5 %
		/// 3 = -2 becomes 254.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Byte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Byte rVal = this.Result.NullValue.Byte;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Nonnegative remainders, all below 32768 here, fit unchanged. Negative ones map to high
		/// code units in an unchecked context, so -2 becomes U+FFFE.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Char[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Char rVal = this.Result.NullValue.Char;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Remainders here are below 32768 in magnitude, so the Double value is exact.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Double[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Double rVal = this.Result.NullValue.Double;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Remainders below 32768 in magnitude are also exact in Single, unlike in the
		/// wider-divisor overloads.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Single[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Single rVal = this.Result.NullValue.Single;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// Stores the Int16-divisor remainder in exact Decimal form. Null rows get the result
		/// column's Decimal sentinel.
		/// </summary>
		internal override void Op(Int64[] col1, Int16[] col2, Decimal[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				Int16 n2 = t2Null ? this.Args[1].NullValue.Int16Value : (Int16)0;
				Decimal rVal = this.Result.NullValue.Decimal;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The SByte divisor is widened for % against the Int64 dividend. Its sentinel is read as
		/// SByteValue and compared against col2 at SByte width.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, Int64[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				Int64 rVal = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					// A match on either sentinel sends the row to the null result without
					// dividing, just as in the wider-divisor overloads.
					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = col1[i] % col2[i];
				}
			}
		}

		/// <summary>
		/// The remainder magnitude is at most 127 here, so narrowing to Int32 loses nothing.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, Int32[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				Int32 rVal = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int32)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int32)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// With |divisor| ≤ 128 the remainder lies in -127..127, well within Int16. For example,
		/// 1000 % -128 = 104.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, Int16[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				Int16 rVal = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The divisor and the result share SByte width, so every remainder fits: -1000 % 7 = -6 is
		/// stored as -6.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, SByte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				SByte rVal = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (SByte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (SByte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Nonnegative remainders (0..127) pass unchanged. Negative dividends give negative
		/// remainders, which wrap in an unchecked context: -10 % 4 = -2 becomes 254.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, Byte[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				Byte rVal = this.Result.NullValue.Byte;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Remainders 0..127 map to the ASCII range of code units, so 200 % 128 = 72 stores 'H'.
		/// Negative ones wrap to high code units in an unchecked context.
		/// </summary>
		internal override void Op(Int64[] col1, SByte[] col2, Char[] res, int count)
		{
			if (NullHandling)
			{
				bool t1Null = this.Args[0].AllowNull;
				bool t2Null = this.Args[1].AllowNull;
				Int64 n1 = t1Null ? this.Args[0].NullValue.Int64Value : 0;
				SByte n2 = t2Null ? this.Args[1].NullValue.SByteValue : (SByte)0;
				Char rVal = this.Result.NullValue.Char;

				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					if (t1Null && n1 == col1[i] || t2Null && n2 == col2[i])
					{
						res[i] = rVal;
					}
					else
					{
						res[i] = (Char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (EvalTimeouted)
						break;

					res[i] = (Char)(col1[i] % col2[i]);
				}
			}
		}

		#endregion
	}

}
