/*
 * Computes element-wise remainders for the modulo operator over typed column arrays and writes
 * each remainder into a result array of the requested element type. Every overload has the same
 * shape. When NullCheckNeeded is set, it first reads each operand's AllowNull flag and null
 * sentinel, plus the result's null sentinel. It then writes the result sentinel wherever an
 * operand holds its sentinel. Otherwise it runs a loop with no comparisons. Both operands are
 * brought to floating point before %, so a remainder keeps the dividend's sign, and the loops
 * re-read IsInterrupted for each element and stop early.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds the Op overrides of BinaryArrayOperation, one per combination of element types: a
	/// double dividend with a decimal divisor, and a Single dividend with an Int64, Int32 or Int16
	/// divisor, each paired with every result type. Indices 0 to count-1 are read from both
	/// operands and written to res, so every array must hold at least count elements or indexing
	/// throws.
	/// </summary>
	class ModBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Double dividend, decimal divisor, Int64 result. The divisor becomes a double before %,
		/// so the remainder uses C# floating-point semantics. For example, 7.5 with 2m gives 7.5 %
		/// 2.0 = 1.5, which the cast truncates to 1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, Int64[] res, int count)
		{
			// Chooses between the sentinel-aware loop and the plain loop. Both loops write res in
			// the same order and use the same arithmetic, so they must be kept in step.
			if (NullCheckNeeded)
			{
				// Both flags are read once, so the per-element work in the loop is only a couple
				// of comparisons.
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				// When the operand does not allow null, the sentinel is set to 0 but never
				// compared. The && in the row test short-circuits, so a genuine 0 in the data is
				// not taken for null.
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				// This is the value written for any row in which either operand is null. It is
				// taken from the result column's own NullValue, not from the operands.
				Int64 nr = this.Result.NullValue.Int64Value;

				// IsInterrupted is tested before each element. Once it is set, the loop exits, and
				// res from the current index up to count-1 keeps whatever it held before.
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					// && binds tighter than ||, so the test reads as (col1 nullable and equal to
					// its sentinel) or (col2 nullable and equal to its sentinel), and either side
					// makes the row null. The decimal sentinel is compared with the raw decimal
					// value before any conversion to double, so the match is exact.
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Converting the decimal to double can round divisors with more
						// significant digits than a double holds. The cast to Int64 truncates
						// toward zero. A zero divisor makes the remainder NaN.
						res[i] = (Int64)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				// No sentinel comparisons are made here, so every row gets an arithmetic result,
				// including rows whose values would otherwise equal a sentinel.
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int64)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// Same as the Int64 overload, but the truncated remainder lands in an int. For example,
		/// 10.9 and 4m give 10.9 % 4.0 = 2.9, which is stored as 2.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				// The result column's sentinel is read through Int32Value, to match the int result
				// array.
				int nr = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (int)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int16 result. The remainder is computed in double exactly as in the wider overloads,
		/// then truncated and narrowed to 16 bits.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, Int16[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				// The sentinel type follows the result array, here Int16, while the operand
				// sentinels keep the operand types.
				Int16 nr = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (Int16)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int16)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// sbyte result. The sign of the remainder follows the dividend: -7.5 and 2m give -1.5,
		/// which truncates toward zero to -1.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				sbyte nr = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (sbyte)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// byte result. The remainder is truncated toward zero before the narrowing cast.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				byte nr = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (byte)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// char result. The truncated remainder is stored as a UTF-16 code unit. For example, 65.5
		/// and 100m give 65.5, which becomes code unit 65.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				char nr = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (char)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (char)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result. The remainder is already a double, so the cast leaves the value as
		/// computed.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, Double[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				double nr = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The result keeps the fractional part, so 7.5 and 2m store 1.5.
						res[i] = (double)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (double)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// Single result. The remainder is computed in double precision and only rounded to float
		/// when stored.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, Single[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				Single nr = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (Single)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Single)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// decimal result. The double remainder is converted to decimal, so 7.5 and 2m store 1.5m.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				double acc = checkNullCol1 ? this.Operands[0].NullValue.DoubleValue : 0;
				decimal add = checkNullCol2 ? this.Operands[1].NullValue.DecimalValue : 0;
				decimal nr = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Converting NaN to decimal throws OverflowException, and a zero divisor
						// produces NaN. The exception leaves the method with the remaining slots
						// of res unwritten.
						res[i] = (decimal)(col1[i] % (double)(double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					// The same conversion as in the null-aware branch, so a zero divisor throws
					// here as well.
					res[i] = (decimal)(col1[i] % (double)(double)col2[i]);
				}
			}
		}
		/// <summary>
		/// Single dividend, Int64 divisor, Int64 result. The long is implicitly converted to float
		/// before %, so divisors above 2^24 in magnitude can round. For example, 16777217 becomes
		/// 16777216f. The float remainder is then truncated toward zero.
		/// </summary>
		internal override void Op(Single[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				// The dividend sentinel is compared as a float, the same type as the column
				// values.
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				// The divisor sentinel is compared as an Int64 before any float conversion, so it
				// matches only the exact long value, even where neighbouring longs share one
				// float.
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				Int64 nr = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Both operands are floats here. For example, 7.5f and 2L give 1.5f, which
						// truncates to 1.
						res[i] = (Int64)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int64)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, int[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				int nr = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// int result: 10.5f and 4L give 2.5f, which is stored as 2.
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				Int16 nr = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Int16 result, from the truncated float remainder.
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, sbyte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				sbyte nr = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The remainder keeps the dividend's sign: -7.5f and 2L give -1.5f, which
						// becomes -1.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, byte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				byte nr = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// byte result, from the float remainder truncated toward zero.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, char[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				char nr = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The truncated float remainder becomes a UTF-16 code unit.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result from Single arithmetic. The remainder is cast to Single and then widened
		/// on store, so results carry only float precision. For example, 0.1f and 1L store the
		/// widened float 0.1f rather than the double 0.1.
		/// </summary>
		internal override void Op(Single[] col1, Int64[] col2, Double[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				double nr = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The (Single) cast is where the precision is fixed; the widening to
						// double on assignment adds none back.
						res[i] = (Single)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Single)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int64[] col2, Single[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				Single nr = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Single result. The remainder is already a float, so the cast keeps the
						// value as computed.
						res[i] = (Single)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Single)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// decimal result from a float remainder. 7.5f and 2L store 1.5m.
		/// </summary>
		internal override void Op(Single[] col1, Int64[] col2, decimal[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int64 add = checkNullCol2 ? this.Operands[1].NullValue.Int64Value : 0;
				decimal nr = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// A zero divisor yields NaN, and converting NaN to decimal throws
						// OverflowException, which ends the method partway through.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Single dividend, Int32 divisor. The int converts implicitly to float, so divisors above
		/// 2^24 in magnitude can round before %.
		/// </summary>
		internal override void Op(Single[] col1, Int32[] col2, Int64[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				// The Int32 sentinel is compared with the raw int values before the float
				// conversion.
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				Int64 nr = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The float remainder is truncated toward zero into the Int64 slot.
						res[i] = (Int64)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int64)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, int[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				int nr = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// int result: 9.75f and 4 give 1.75f, which is stored as 1.
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, Int16[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				Int16 nr = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Int16 result, from the truncated float remainder.
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, sbyte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				sbyte nr = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// sbyte result. A negative dividend gives a negative remainder, which
						// truncates toward zero.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, byte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				byte nr = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// byte result, from the float remainder truncated toward zero.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, char[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				char nr = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// char result, from the truncated float remainder.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result from Single arithmetic. As with the Int64 divisor, values are rounded to
		/// float before being widened into the double array.
		/// </summary>
		internal override void Op(Single[] col1, Int32[] col2, Double[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				double nr = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						res[i] = (Single)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Single)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, Single[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				Single nr = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Single result, with no narrowing beyond the float arithmetic itself.
						res[i] = (Single)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Single)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int32[] col2, decimal[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int32 add = checkNullCol2 ? this.Operands[1].NullValue.Int32Value : 0;
				decimal nr = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// decimal result. A zero divisor yields NaN, and the decimal conversion
						// then throws OverflowException.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
		/// <summary>
		/// Single dividend, Int16 divisor. Every Int16 value converts to float exactly, so only the
		/// float dividend limits precision.
		/// </summary>
		internal override void Op(Single[] col1, Int16[] col2, Int64[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				// The (Int16)0 cast keeps both branches of the conditional typed as Int16 when the
				// divisor column does not allow null.
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				Int64 nr = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// For example, 100.5f and 7 give 2.5f, which is stored as 2.
						res[i] = (Int64)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int64)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int16[] col2, int[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				int nr = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// int result, from the float remainder truncated toward zero.
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int16[] col2, Int16[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				Int16 nr = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// Int16 result. The remainder's magnitude is below the divisor's, which is
						// at most 32768.
						res[i] = (Int16)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (Int16)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int16[] col2, sbyte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				sbyte nr = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// sbyte result: -7.5f and 2 give -1.5f, which becomes -1.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int16[] col2, byte[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				byte nr = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// byte result, from the float remainder truncated toward zero.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
		internal override void Op(Single[] col1, Int16[] col2, char[] res, int count)
		{
			if (NullCheckNeeded)
			{
				bool checkNullCol1 = this.Operands[0].AllowNull;
				bool checkNullCol2 = this.Operands[1].AllowNull;
				Single acc = checkNullCol1 ? this.Operands[0].NullValue.SingleValue : 0;
				Int16 add = checkNullCol2 ? this.Operands[1].NullValue.Int16Value : (Int16)0;
				char nr = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					if (checkNullCol1 && acc == col1[i] || checkNullCol2 && add == col2[i])
					{
						res[i] = nr;
					}
					else
					{
						// The truncated remainder is stored as a UTF-16 code unit, as in the other
						// char overloads.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !IsInterrupted; i++)
				{
					// The plain loop applies the same conversion without consulting any sentinel.
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
	}
}
