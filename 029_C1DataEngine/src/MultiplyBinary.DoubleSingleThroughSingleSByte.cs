/*
 * Multiplies two columns element by element into a result array, with one Op overload per
 * combination of operand and result element types, each overriding a member of BinaryOperation.
 * Every overload checks _allowNull once per call. When it is set, the overload reads the null
 * sentinels of the two operand columns (_columns[0] for col1, _columns[1] for col2) and of
 * _resultColumn before the loop, and writes the result sentinel wherever either operand equals its
 * column's sentinel. When it is not set, the overload multiplies every position without checks.
 * The product is formed in double or float arithmetic and then converted by an explicit cast to
 * the result array's element type. Only positions 0 to count-1 are touched, so all three arrays
 * need at least count elements; a count of zero or less writes nothing.
 */
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Each overload depends on state set in BinaryOperation. _allowNull picks the null-aware path.
	/// _columns must hold the two operand columns in the same order as col1 and col2. _resultColumn
	/// supplies the sentinel stored in null rows, read through the NullValue field that matches the
	/// res element type.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Multiplies double by float into double. The float operand widens exactly to double, so
		/// res[i] is the plain double product: 1.5 and 2f give 3.0.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			int i;
			// The branch is taken once per call, not once per element, so the path without null
			// handling has no test inside its loop.
			if (this._allowNull)
			{
				// The per-column flags guard each equality test below. A column that disallows
				// nulls never yields a null row, even when its data happens to equal the
				// placeholder sentinel.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// For a column without nulls, 0 only gives the local a value; the short-circuit &&
				// in the loop keeps it from ever being compared.
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				float nullValue2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				// This sentinel is stored for any row where either operand is null. It is read
				// once here rather than on every iteration.
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (i = 0; i < count; i++)
				{
					// Either operand being null makes the whole row null. The test is exact
					// equality, so a value that is merely close to the sentinel counts as data.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
						// Skipping the multiplication leaves the sentinel in place. Without it the
						// product of a sentinel would overwrite the null marker.
						continue;
					}
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				// With _allowNull false, sentinel values in the operand columns are multiplied
				// like any other number.
				for (i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Double times float into float. The product is computed in double and narrowed once, so
		/// there is a single rounding step; a double product beyond float range becomes infinity on
		/// this cast.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				float nullValue2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				// Result sentinel read as float to match the res element type.
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					// The explicit (double) on col2 only spells out the widening C# would apply
					// anyway; the value equals col1[i] * col2[i].
					res[i] = (float)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Double times float into decimal. The explicit double-to-decimal cast throws
		/// OverflowException for NaN, infinity or magnitudes beyond decimal range. Such a row ends
		/// the call with the earlier rows already written.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				float nullValue2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					// The inner (double) cast leaves the value unchanged, because the product is
					// already double.
					res[i] = (decimal)((double)(col1[i] * (double)col2[i]));
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (decimal)((double)(col1[i] * (double)col2[i]));
				}
			}
		}

		/// <summary>
		/// Double times decimal into long. C# has no operator mixing double and decimal, so col2 is
		/// converted to double before multiplying, and a decimal with more digits than a double
		/// holds is rounded first. The cast to long truncates toward zero: 2.5 and 3.25m give
		/// 8.125, stored as 8.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				// default(decimal) is zero and serves only as a placeholder when the second column
				// disallows nulls.
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				long longValue = this._resultColumn.NullValue.longValue;
				for (i = 0; i < count; i++)
				{
					// The decimal sentinel is compared with the original decimal values before any
					// conversion to double, so this test is exact in decimal terms.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// Negative products also truncate toward zero: -8.125 becomes -8.
					res[i] = (long)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Same path as the long overload, narrowed to int instead. For example, 1000.5 and 2m give
		/// 2001.0, stored as 2001.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				int intValue = this._resultColumn.NullValue.intValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					// Fractions are dropped, not rounded: 0.75 and 1m give 0.75, stored as 0.
					res[i] = (int)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowed to short after truncation. For example, 12.5 and 10m give 125.0, stored as 125.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					// The cast goes straight from double to short, with no intermediate int step.
					res[i] = (short)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowed to sbyte after truncation. For example, -4.5 and 3m give -13.5, stored as -13.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					// The result sentinel replaces only null rows, so non-null rows always receive
					// a product through this cast.
					res[i] = (sbyte)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrowed to byte after truncation. For example, 2.25 and 100m give 225.0, stored as 225,
		/// which fits in byte but not in sbyte.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					// The product is computed in double before the cast, so operands whose decimal
					// part needs more than double precision are rounded before truncation.
					res[i] = (byte)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Into char. The double product is truncated to ushort and then reinterpreted as a UTF-16
		/// code unit, so 32.5 and 2m give 65.0 and store code unit 65.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				// The result column's sentinel is read as a char to match res.
				char charValue = this._resultColumn.NullValue.charValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					// The (ushort) step sets the numeric conversion; (char) then only relabels
					// those 16 bits.
					res[i] = (char)(ushort)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (char)(ushort)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Into double. The arithmetic already runs in double, so only converting col2 from decimal
		/// can lose precision; 0.5 and 0.25m give exactly 0.125.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					// The outer (double) cast has no effect on a double product.
					res[i] = (double)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Into float. The product is computed in double and then rounded once to float.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					// Magnitudes beyond float range become infinity on this cast, not an
					// exception.
					res[i] = (float)(col1[i] * (double)col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * (double)col2[i]);
				}
			}
		}

		/// <summary>
		/// Into decimal. The decimal operand makes a round trip through double, so the result
		/// carries double precision even when both inputs were exact decimals: 1.0 and 0.1m
		/// multiply by the double nearest 0.1, not by 0.1 itself.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				double nullValue1 = (!allowNull) ? 0 : this._columns[0].NullValue.doubleValue;
				decimal nullValue2 = (!allowNull2) ? default(decimal) : this._columns[1].NullValue.decimalValue;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					// Converting back to decimal throws OverflowException for NaN, infinity or
					// products outside decimal range.
					res[i] = (decimal)((double)(col1[i] * (double)col2[i]));
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (decimal)((double)(col1[i] * (double)col2[i]));
				}
			}
		}

		/// <summary>
		/// Float times long into long. float * long has type float: the long is converted to float
		/// first, so magnitudes above 2^24 can lose low digits (16777217 becomes 16777216). The
		/// float product is then truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				// 0 is only a placeholder; the allowNull2 guard keeps it from being compared.
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				long longValue = this._resultColumn.NullValue.longValue;
				for (i = 0; i < count; i++)
				{
					// Each sentinel is compared in its own column's type, the float one against
					// col1 and the long one against col2. A long sentinel is therefore matched
					// exactly, before any conversion to float.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// Truncation example: 2.5f and 3L give 7.5f, stored as 7.
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into int. The float product is truncated toward zero, so -2.5f and 3L give -7.5f, stored
		/// as -7.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				int intValue = this._resultColumn.NullValue.intValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into short. Same float product, truncated; 1.5f and 100L give 150f, stored as 150.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into sbyte. The float product is truncated; 0.5f and -9L give -4.5f, stored as -4.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into byte. The float product is truncated; 2.5f and 100L give 250f, stored as 250.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into char. The float product is truncated to ushort and taken as a UTF-16 code unit;
		/// 48.5f and 2L give 97f, code unit 97.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				char charValue = this._resultColumn.NullValue.charValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into double. The float product widens exactly, so res keeps only float precision: 0.1f
		/// and 3L produce the float result widened, not the double nearest 0.3.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					// No cast is written because float converts implicitly to double.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into float. The (float) cast does not change a value that is already float.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into decimal. The float product is converted by an explicit cast that throws
		/// OverflowException for NaN, infinity or magnitudes beyond decimal. The stored value holds
		/// no more precision than the float it came from.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				long nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.longValue;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
		}

		/// <summary>
		/// Float times int into long. The int is converted to float before multiplying, so ints
		/// above 2^24 in magnitude can round; the product is then truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				// 0 stands in only when the second column disallows nulls, and it is never
				// compared then.
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				long longValue = this._resultColumn.NullValue.longValue;
				for (i = 0; i < count; i++)
				{
					// The int sentinel is compared against the raw int values, so the null test is
					// exact even for ints a float cannot represent.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into int. The result is truncated from the float product; 3.75f and 2 give 7.5f, stored
		/// as 7.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				int intValue = this._resultColumn.NullValue.intValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into short. The result is truncated from the float product; -1.25f and 100 give -125f,
		/// stored as -125.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into sbyte. The result is truncated from the float product; 0.25f and 400 give 100f,
		/// stored as 100.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into byte. The result is truncated from the float product; 1.5f and 170 give 255f,
		/// stored as 255, the byte maximum.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into char. The float product goes through ushort to a UTF-16 code unit; 16.5f and 4 give
		/// 66f, code unit 66.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				char charValue = this._resultColumn.NullValue.charValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into double. The float product is widened exactly, so precision is that of float, not
		/// double.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into float. The product already has type float, so the cast is a no-op.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into decimal. The float product is converted to decimal; NaN, infinity or out-of-range
		/// magnitudes throw OverflowException, leaving earlier rows written.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				int nullValue2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
		}

		/// <summary>
		/// Float times short into long. Every short value is exact as float, so the only rounding
		/// is in the float product itself, which is then truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				// The (short)0 placeholder matches the local's type and is used only when the
				// second column disallows nulls.
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				long longValue = this._resultColumn.NullValue.longValue;
				for (i = 0; i < count; i++)
				{
					// The short sentinel and col2[i] are both promoted to int for the comparison,
					// which leaves the test exact.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into int. The float product is truncated; 2.5f and 3 give 7.5f, stored as 7.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				int intValue = this._resultColumn.NullValue.intValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into short, the same type as col2. The product still passes through float, so 0.5f and
		/// 301 give 150.5f, stored as 150.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into sbyte. The float product is truncated; -0.5f and 99 give -49.5f, stored as -49.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into byte. The float product is truncated; 0.5f and 400 give 200f, stored as 200, even
		/// though 400 itself would not fit in byte.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into char. The product is truncated to ushort and then used as a UTF-16 code unit; 0.5f
		/// and 130 give 65f, code unit 65.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				char charValue = this._resultColumn.NullValue.charValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (char)(ushort)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into double. The float product is widened exactly, so the result has float precision.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into float. The cast leaves the float product unchanged.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into decimal. The float product is converted by an explicit cast that throws
		/// OverflowException on NaN or infinity; precision is that of the float product.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				short nullValue2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
		}

		/// <summary>
		/// Float times sbyte into long. Every sbyte is exact as float; the product is truncated
		/// toward zero, so 1.5f and -3 give -4.5f, stored as -4.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				// The (sbyte)0 placeholder is never compared, because allowNull2 is false whenever
				// it is used.
				sbyte nullValue2 = (!allowNull2) ? (sbyte)0 : this._columns[1].NullValue.sbyteValue;
				long longValue = this._resultColumn.NullValue.longValue;
				for (i = 0; i < count; i++)
				{
					// The sbyte sentinel is matched against the raw sbyte values, before any
					// promotion to float.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into int. The float product is truncated; 2.25f and 4 give 9f, stored as 9.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				sbyte nullValue2 = (!allowNull2) ? (sbyte)0 : this._columns[1].NullValue.sbyteValue;
				int intValue = this._resultColumn.NullValue.intValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into short. The float product is truncated; 10.5f and 12 give 126f, stored as 126.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			int i;
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				float nullValue1 = (!allowNull) ? 0f : this._columns[0].NullValue.floatValue;
				sbyte nullValue2 = (!allowNull2) ? (sbyte)0 : this._columns[1].NullValue.sbyteValue;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					// As in the other null-aware loops, this line runs only for rows where neither
					// operand matched its sentinel.
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
	}
}
