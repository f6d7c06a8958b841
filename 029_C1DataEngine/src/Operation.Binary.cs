/*
 * Adds two numeric column buffers element by element into a third, with one Op overload for each
 * combination of left, right and result element types. Each overload writes only the first count
 * positions of res. It reads three pieces of inherited state: the _allowNull switch, the source
 * columns _columns[0] and _columns[1], and _resultColumn. When _allowNull is set, a row whose
 * operand equals its nullable column's NullValue sentinel gets the result column's sentinel
 * instead of a sum. Every other row holds the sum, computed in the arithmetic type C# picks for
 * the two operands and then cast to the result element type.
 */
using System.Reflection;

namespace C1.DataEngine
{
	using Column = C1.DataEngine.Column;

	/// <summary>
	/// Holds the addition kernels. The overload that runs is fixed by the static types of the three
	/// arrays the caller passes, and each overload fills the caller's res array in place without
	/// allocating anything.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	class AdditionBinary : BinaryOperation
	{
		#region Binary operation method Addition
		/// <summary>
		/// Adds double and float into double. The float operand widens exactly to double, so 1.5 +
		/// 2.25f yields 3.75, with no rounding beyond the double addition itself.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			// _allowNull picks one of two loops once per call, so the sentinel test costs nothing
			// when it is off. With it off, sentinel values in the inputs are added like ordinary
			// numbers.
			if (_allowNull)
			{
				// Each operand column is checked separately. A column that does not allow nulls
				// never forces a null result, even when _allowNull is set.
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				// Sentinels are read once, before the loop. The 0 stored for a non-nullable column
				// is never compared, because the false c1an short-circuits the && before the
				// equality runs.
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				float c2n = c2an ? _columns[1].NullValue.floatValue : 0;
				// The result sentinel comes from the output column, not from either input, so a
				// null row takes _resultColumn's own null value whatever the input sentinels were.
				double nv = _resultColumn.NullValue.doubleValue;
				// Only indices 0 through count-1 are touched. A count of 0 or less writes nothing.
				// Every array must hold at least count elements, or indexing throws
				// IndexOutOfRangeException after the earlier rows are already written.
				for (int i = 0; i < count; i++)
				{
					// Matching is exact == on the raw element, and one matching operand is enough.
					// NaN compares unequal to everything, so only a non-NaN floating sentinel can
					// ever match. 0.0 and -0.0 match each other.
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						// The sentinel is stored verbatim, and continue skips the addition, so it
						// is never combined with the other operand.
						res[i] = nv;

						continue;
					}

					res[i] = col1[i] + col2[i];
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] + col2[i]);
		}
		/// <summary>
		/// Same path as the double overload, but the double sum is rounded to the nearest float. A
		/// sum beyond float range becomes positive or negative infinity rather than throwing.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				float c2n = c2an ? _columns[1].NullValue.floatValue : 0;
				float nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The (decimal) cast throws OverflowException when the double sum is NaN, infinite or
		/// outside decimal range. One such non-null row aborts the call with the earlier rows
		/// already written.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				float c2n = c2an ? _columns[1].NullValue.floatValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// C# has no mixed double/decimal addition, so col2 is converted to double first, keeping
		/// only double precision. The double sum is then truncated toward zero, e.g. 2.5 + 1.7m =
		/// 4.2 → 4.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				// The decimal sentinel is compared by numeric value, ignoring scale, so a sentinel
				// of 1.0m also matches 1.00m in the data.
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				long nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (long)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// Same double-precision sum narrowed to int by truncation toward zero: 3.9 + 0.05m ≈ 3.95
		/// → 3.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				int nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (int)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// Truncation rounds toward zero, not downward: -7.5 + 0.25m = -7.25 → -7.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				short nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (short)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// The sum is truncated into sbyte, and null rows take the sbyte view of the result
		/// column's NullValue. Example: 100.6 + 20m ≈ 120.6 → 120.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (sbyte)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// The decimal operand goes through double before the truncating byte cast: 1.5 + 2.25m =
		/// 3.75 → 3.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (byte)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// The truncated sum is stored as a UTF-16 code unit: 60.5 + 5m = 65.5 → 65, the code of
		/// 'A'.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (char)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// No narrowing is applied, so the only rounding comes from the decimal-to-double
		/// conversion of col2 and the double addition itself.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = col1[i] + (double)col2[i];
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + (double)col2[i];
		}
		/// <summary>
		/// The sum is computed in double and rounded once, at the end, to float. A magnitude beyond
		/// float range becomes infinity.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				float nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (float)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// The decimal operand passes through double and back, so the result carries at most the
		/// precision the double kept. The final cast throws OverflowException for NaN, infinity or
		/// magnitudes beyond decimal range.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				double c1n = c1an ? _columns[0].NullValue.doubleValue : 0;
				decimal c2n = c2an ? _columns[1].NullValue.decimalValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (decimal)(col1[i] + (double)col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + (double)col2[i]);
		}
		/// <summary>
		/// C# adds float and long in float: the long is converted to float before the sum. Example:
		/// 0.5f + 16777217L becomes 16777216f + 0.5f, which rounds to 16777216f and is stored as
		/// 16777216.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				// c2n is compared against the raw long element, before any conversion to float, so
				// null matching stays exact even where the sum would round.
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				long nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Same float-precision sum, truncated toward zero into int: 2.75f + 10L = 12.75f → 12.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				int nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The short cast truncates toward zero: -3.5f + 1L = -2.5f → -2.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				short nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A long sentinel in col2 and an sbyte sentinel for the result are read once. Example sum:
		/// 1.25f + 5L = 6.25f → 6.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated into byte: 0.9f + 7L ≈ 7.9f → 7.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The truncated sum becomes a UTF-16 code unit: 0.5f + 97L = 97.5f → 97, the code of 'a'.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sum is computed in float and only then widened to double, so it keeps float
		/// precision: 0.1f + 1L stores about 1.10000002384, not 1.1.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = col1[i] + col2[i];
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The (float) cast leaves the value unchanged, since float plus long is already float. The
		/// result equals the float addition.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				float nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is converted to decimal. The cast throws OverflowException when col1 holds
		/// NaN or infinity in a row not treated as null.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				long c2n = c2an ? _columns[1].NullValue.longValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int operand is converted to float, so magnitudes above 2^24 may round before the
		/// addition: 16777217 becomes 16777216f.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				// The int sentinel is compared with the raw int element, so a sentinel that float
				// cannot represent exactly still matches.
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				long nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated toward zero into int: 1.5f + (-4) = -2.5f → -2.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				int nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated into short: 0.25f + 300 = 300.25f → 300.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				short nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sbyte cast truncates toward zero: -0.75f + (-10) = -10.75f → -10.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated into byte: 2.5f + 250 = 252.5f → 252.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The truncated sum is stored as a code unit: 0.4f + 48 ≈ 48.4f → 48, the code of '0'.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float-precision sum is widened to double. 0.1f + 0 stores about 0.100000001490116,
		/// the value of the float, not 0.1.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = col1[i] + col2[i];
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The arithmetic is float from start to end. The outer cast changes nothing, and null rows
		/// take the float view of the result sentinel.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				float nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is converted to decimal, e.g. 0.5f + 2 = 2.5f → 2.5m. NaN or infinity in
		/// col1 throws OverflowException on a non-null row.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				int c2n = c2an ? _columns[1].NullValue.intValue : 0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A short widens exactly to float, so the only rounding is the float addition itself.
		/// Example: 1e10f + 1 stays 1e10f, because 1 is below the float spacing there, and (long)
		/// gives 10000000000.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				// c2n stays a short, so the null test compares short with short and is exact.
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				long nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated toward zero into int: -0.5f + 3 = 2.5f → 2.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				int nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The input and output are both short, yet the sum still goes through float: 0.99f + 100 ≈
		/// 100.99f → 100.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				short nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sbyte cast truncates toward zero: 3.2f + (-5) ≈ -1.8f → -1.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float sum is truncated into byte: 0.5f + 10 = 10.5f → 10.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The truncated sum is stored as a code unit: 0.7f + 32 ≈ 32.7f → 32, the space character.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The float-precision sum is widened to double: 0.2f + 1 stores about 1.2000000477, the
		/// value of 1.2f.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = col1[i] + col2[i];
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The result matches plain float addition, with no extra rounding step after the sum.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				float nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (float)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The decimal value of the float sum, e.g. 0.5f + 2 = 2.5f → 2.5m. A NaN or infinite sum
		/// throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				short c2n = c2an ? _columns[1].NullValue.shortValue : (short)0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
		}
		/// <summary>
		/// An sbyte widens exactly to float. The sum is truncated into long: 7.5f + (-3) = 4.5f →
		/// 4.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				// The sbyte sentinel is compared against the raw sbyte element, so matching is
				// exact.
				sbyte c2n = c2an ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (long)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Truncation toward zero can land on 0 from either side: -100.25f + 100 = -0.25f → 0.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				sbyte c2n = c2an ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (int)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Rows whose operand matches a nullable column's sentinel get the short view of
		/// _resultColumn's NullValue. Other rows are truncated into short, e.g. 12.9f + 12 ≈ 24.9f
		/// → 24.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				float c1n = c1an ? _columns[0].NullValue.floatValue : 0;
				sbyte c2n = c2an ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (c1an && c1n == col1[i] || c2an && c2n == col2[i])
					{
						res[i] = nv;

						continue;
					}

					res[i] = (short)(col1[i] + col2[i]);
				}
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] + col2[i]);
		}
		#endregion
	}
}
