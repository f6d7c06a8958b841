/*
 * Subtracts a second column from a first, row by row, for int minus double, float or decimal and
 * for short minus long or int, into each result type these overloads take. Every Op overload has
 * the same shape. When _allowNull is set, it reads each input column's AllowNull flag and
 * NullValue sentinel from _columns, plus the result sentinel from _resultColumn, and writes that
 * sentinel for any row where an input matches its own. Otherwise it subtracts every row with no
 * checks. Each loop re-reads _cancelled before every row, and the operand and result types decide
 * where precision or range is lost.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class SubtractBinary : BinaryOperation
    {
		#region implementataion
		/// <summary>
		/// The int operand is converted to double, the subtraction runs in double, and the
		/// difference is then converted to decimal. That conversion throws OverflowException for
		/// NaN, infinity or magnitudes beyond decimal's range. Example: 7 - 2.25 gives 4.75, stored
		/// as 4.75m.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			// The null-aware branch pays for two comparisons per row. The else branch drops them
			// and treats every value as real data.
			if (_allowNull)
			{
				// The per-column flags are read once, before the loop, so each row only tests
				// locals.
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				// A sentinel is fetched only for a column that allows nulls. The default
				// placeholder is never compared, because a false b1 or b2 short-circuits the && in
				// the row test.
				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.doubleValue : default(double);
				// Null propagates: if either input row matches its sentinel, the output row gets
				// the result column's sentinel instead of a difference.
				var rnv = _resultColumn.NullValue.decimalValue;

				// _cancelled is tested before each row, so once it reads true the loop stops and
				// rows from that index up to count keep their previous contents. A count of zero
				// or less writes nothing, and a count beyond any array's length throws
				// IndexOutOfRangeException.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Matching is exact equality between the row value and the sentinel of the
					// same column type.
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				// Without null handling, every row up to count is computed, including any that
				// hold a sentinel value.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// C# converts the int operand to float before subtracting, so only ints up to 2^24
		/// (16777216) in magnitude are represented exactly. The cast to long then truncates toward
		/// zero. Example: 5 - 2.5f = 2.5f, stored as 2.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// The float difference is truncated toward zero, not rounded, when it is
					// stored as long.
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The difference is float and the cast to int truncates toward zero. Example: 1 - 3.5f =
		/// -2.5f, stored as -2, not -3.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The float difference is truncated toward zero and narrowed to short. Only differences
		/// that fit in short's range map to a predictable value.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Same float subtraction, narrowed to sbyte after truncation. Example: 10 - 0.75f = 9.25f,
		/// stored as 9.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Same float subtraction, narrowed to byte after truncation. Example: 300 - 100.5f =
		/// 199.5f, stored as 199.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The float difference is truncated and stored as a char code unit. Example: 100 - 35f =
		/// 65f, stored as 'A'.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The subtraction happens in float, and the result is only widened to double afterwards.
		/// Example: 16777217 - 0f first rounds the int to 16777216f, so the row holds 16777216.0.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// The widening from float to double is implicit and exact. Any rounding has
					// already happened in the float subtraction.
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The subtraction already yields float, so the cast leaves the value unchanged.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The float difference is converted to decimal. That throws OverflowException for NaN,
		/// infinity or values outside decimal's range.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.floatValue : default(float);
				var rnv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Each decimal element is cast to int first. That truncates toward zero and throws
		/// OverflowException outside int's range, even in unchecked code. The subtraction then runs
		/// in int and is widened to long. Example: 10 - 3.7m becomes 10 - 3 = 7, stored as 7L.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// The difference is computed in int and only then widened to long, so it is
					// bounded by int's range.
					res[i] = col1[i] - (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// col2 is already decimal, so the extra (decimal) cast changes nothing, and
					// this branch computes the same value as the null-aware branch.
					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// The decimal operand is truncated to int and the subtraction stays in int. Example: 20 -
		/// 5.9m becomes 20 - 5 = 15.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// The int difference is narrowed with an explicit cast. In an unchecked context this keeps
		/// the low 16 bits. Example: 40000 - 0m gives 40000, stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (short)(col1[i] - (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - (int)(decimal)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits in an unchecked context. Example: 200 - 0m gives
		/// 200, stored as -56.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (sbyte)(col1[i] - (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - (int)(decimal)col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrowing to byte keeps the low 8 bits in an unchecked context. Example: 3 - 5m gives
		/// -2, stored as 254.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (byte)(col1[i] - (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - (int)(decimal)col2[i]);
				}
			}
		}
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (char)(col1[i] - (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - (int)(decimal)col2[i]);
				}
			}
		}
		/// <summary>
		/// Because the decimal operand is truncated to int before subtracting, the fractional part
		/// never reaches the double result. Example: 10 - 3.7m stores 7.0.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// This branch also casts through int, so both branches agree on truncation.
					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// The int difference converts implicitly to float and rounds beyond 2^24. Example: 9 -
		/// 2.5m becomes 9 - 2 = 7, stored as 7f.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (int)(decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// The subtraction is in int and converts implicitly to decimal afterwards, so the result
		/// is whole. Example: 10 - 3.7m stores 7m, not 6.3m.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.intValue : default(int);
				var nv2 = b2 ? _columns[1].NullValue.decimalValue : default(decimal);
				var rnv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (int)col2[i];
				}
			}
		}
		/// <summary>
		/// The short operand is promoted to long and the subtraction runs in long, so no narrowing
		/// happens for a long result.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The long difference is cast to int. In an unchecked context this keeps the low 32 bits.
		/// Example: 0 - 4294967296L gives -4294967296, stored as 0.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The long difference is narrowed to short and keeps the low 16 bits in an unchecked
		/// context. Example: 1 - (-65536L) = 65537, stored as 1.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The long difference is narrowed to sbyte. Example: 5 - (-300L) = 305, which keeps the
		/// low 8 bits (49) in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The long difference is narrowed to byte. Example: 0 - 1L = -1, stored as 255 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The long difference becomes a char code unit. Example: 97 - 0L = 97, stored as 'a'.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The long difference converts implicitly to double and is exact only up to 2^53 in
		/// magnitude. Larger differences round to the nearest representable double.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The long difference converts implicitly to float and is exact only up to 2^24 in
		/// magnitude. Example: 1 - (-16777216L) = 16777217, stored as 16777216f.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The long difference converts implicitly to decimal without loss, since decimal covers
		/// every long value.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.longValue : default(long);
				var rnv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The short is promoted to int and the subtraction runs in int before widening to long. In
		/// an unchecked context, 0 - int.MinValue wraps to int.MinValue before the widening.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// The widening from int to long is implicit and happens after the subtraction.
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The short operand is promoted to int, and the int difference is stored as is. Example:
		/// -5 - 10 = -15.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The int difference is narrowed to short and keeps the low 16 bits in an unchecked
		/// context. Example: 100 - (-32700) = 32800, stored as -32736.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The int difference is narrowed to sbyte. Example: 100 - (-100) = 200, stored as -56 in
		/// an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The int difference is narrowed to byte. Example: 10 - 20 = -10, stored as 246 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The int difference becomes a char code unit. Example: 70 - 5 = 65, stored as 'A'.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// The int difference converts implicitly and exactly to double, since every int fits in
		/// double's 53-bit mantissa.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		/// <summary>
		/// The int difference converts implicitly to float, which rounds values beyond 2^24 in
		/// magnitude. Example: 1 - (-16777216) = 16777217, stored as 16777216f.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var b1 = _columns[0].AllowNull;
				var b2 = _columns[1].AllowNull;

				var nv1 = b1 ? _columns[0].NullValue.shortValue : default(short);
				var nv2 = b2 ? _columns[1].NullValue.intValue : default(int);
				var rnv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nv1 == col1[i]) || (b2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}

					// This conversion is implicit, so no cast appears, but the rounding described
					// above still applies.
					res[i] = col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}
		#endregion implementataion
    }
}
