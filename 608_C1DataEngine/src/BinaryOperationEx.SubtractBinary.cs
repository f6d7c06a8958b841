/*
 * Subtracts a second column from a first, element by element, where the first operand is always a
 * double array and the second is a char, double, float or decimal array, writing each difference
 * into a result array of a numeric or char type. Each Op overload reads the shared state it gets
 * from its base: the _allowNull switch, the AllowNull flags and NullValue sentinels of _columns[0]
 * and _columns[1], the result sentinel of _resultColumn, and the _cancelled flag. When null
 * handling is on, a row whose operand equals its column's sentinel gets the result column's
 * sentinel instead of a difference. Otherwise the loop subtracts every row. Cancellation can stop
 * either loop between elements.
 */
using C1.DataCollection;
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Writes col1[i] - col2[i] truncated to long into res for i from 0 to count - 1. All three
		/// arrays must hold at least count elements or indexing throws IndexOutOfRangeException. A
		/// count of zero or less leaves res untouched.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			// Null handling is chosen once per call, not per row, so the hot loop below has no
			// sentinel checks when _allowNull is false.
			if (_allowNull)
			{
				// The flags are read into locals before the loop so the per-row test does not go
				// back to the column objects for each element.
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// A column that does not allow null gets 0.0 here only as a placeholder; the
				// allowNull && test short-circuits, so a real 0.0 in that column is never taken
				// for null.
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				// Same placeholder rule for the char column: '\0' is never compared while
				// allowNull2 is false.
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				// The result sentinel is fetched once and written to every row that counts as
				// null.
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Checked before each element. On cancellation the loop stops, and res keeps
					// whatever it held from index i onward, so callers must not read a cancelled
					// result as complete.
					if (_cancelled)
					{
						break;
					}
					// A row is null if either operand matches its own column's sentinel, so one
					// null side is enough to make the result null. The test is plain equality, so
					// a NaN sentinel would never match.
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// The char is promoted to its numeric code as a double before subtracting, and
					// the cast to long truncates toward zero: 70.5 - 'A' (code 65) gives 5.5,
					// stored as 5.
					res[i] = (long)(col1[i] - col2[i]);
				}
				// Returns so the non-null loop below does not run a second time over the same
				// rows.
				return;
			}
			// Without null handling, a value equal to a column's sentinel is subtracted like any
			// other number.
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (long)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow as the long overload, with the difference truncated to int and null rows set
		/// to the result column's int sentinel.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					// Truncation is toward zero for negatives too: 63.3 - 'A' (65) is -1.7, stored
					// as -1, not -2.
					res[i] = (int)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (int)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a short result; differences outside -32768 to 32767 do not fit the target
		/// type.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					// Example: 1065.9 - 'A' (65) is 1000.9, stored as 1000.
					res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (short)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with an sbyte result, so only differences from -128 to 127 survive the cast
		/// intact.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					// For a double out of the target range in the default unchecked context, C#
					// leaves the converted value unspecified, so rows like 300.0 - 'A' do not
					// yield a meaningful sbyte.
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (sbyte)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a byte result, range 0 to 255.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					// Example: 100.9 - 'A' (65) is 35.9, stored as 35; a negative difference such
					// as 10.0 - 'A' falls outside the byte range.
					res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (byte)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a char result, so each difference becomes a UTF-16 code unit.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					// Example: 98.0 - 'A' (65) is 33.0, stored as the char with code 33. Fractions
					// are dropped as for the integer results.
					res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (char)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a double result; no precision is lost because the difference is already a
		/// double.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					// The cast does not change the value; the char is still widened to its numeric
					// code before subtracting.
					res[i] = (double)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (double)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a float result; the double difference is rounded to the nearest float, so
		/// digits past about seven significant places are lost.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					// Example: 16777217.0 - '\0' (0) cannot be held exactly as a float and is
					// stored as 16777216.
					res[i] = (float)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (float)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a decimal result, converted from the double difference.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				char c = (!allowNull2) ? '\0' : _columns[1].NullValue.charValue;
				// The result sentinel is read and the row loop starts on this same line. The
				// explicit double-to-decimal conversion in the loop throws OverflowException for
				// NaN, infinities or magnitudes beyond the decimal range, and such an exception
				// ends the call part way through.
				decimal decimalValue = _resultColumn.NullValue.decimalValue; for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (decimal)(col1[j] - col2[j]);
			}
		}




		/// <summary>
		/// Both operands are double here, so both sentinels are doubles and the subtraction needs
		/// no widening.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				// 0.0 is only a placeholder when the second column is not nullable; the allowNull2
				// check keeps it from ever being compared.
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					// Exact equality is used, so a value that differs from the sentinel by
					// rounding is treated as an ordinary number.
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// Example: 10.75 - 0.5 is 10.25, stored as 10.
					res[i] = (long)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (long)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same double-minus-double flow with an int result.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					// Example: 2.5 - 5.0 is -2.5, stored as -2 because truncation is toward zero.
					res[i] = (int)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (int)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a short result.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (short)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with an sbyte result.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					// Example: 127.9 - 0.5 is 127.4, stored as 127, the largest value that fits.
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (sbyte)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a byte result.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (byte)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a char result; the integer part of the difference becomes the character
		/// code.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					// Example: 100.0 - 35.0 is 65.0, stored as the char with code 65.
					res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (char)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a double result; a NaN or infinite operand passes straight through the
		/// subtraction into res.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					res[i] = (double)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (double)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a float result, rounded from the double difference.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (float)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a decimal result; the OverflowException rule for NaN, infinities and
		/// out-of-range differences applies here as well.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				double num2 = (!allowNull2) ? 0.0 : _columns[1].NullValue.doubleValue;
				decimal decimalValue = _resultColumn.NullValue.decimalValue; for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (decimal)(col1[j] - col2[j]);
			}
		}




		/// <summary>
		/// Here the second operand is float; it is widened exactly to double before the
		/// subtraction.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				// The float sentinel is compared with the float elements as floats, so no widening
				// affects the null test.
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// Widening keeps the float's binary value rather than its decimal spelling:
					// 1.0 - 0.1f is about 0.8999999985, not 0.9, which matters once the result is
					// truncated or rounded.
					res[i] = (long)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (long)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same double-minus-float flow with an int result.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					// Example: 7.0 - 2.5f is 4.5, stored as 4.
					res[i] = (int)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (int)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a short result.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (short)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with an sbyte result.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (sbyte)(col1[j] - col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a byte result.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (byte)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a char result.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					res[i] = (char)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (char)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a double result; the widened float keeps its extra binary digits in the
		/// stored value.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					res[i] = (double)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (double)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a float result: the float operand is widened for the subtraction, and the
		/// difference is rounded back to float.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					res[i] = (float)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (float)(col1[j] - col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a decimal result; the decimal takes the widened float's error, e.g. 1.0 -
		/// 0.1f does not give exactly 0.9.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				float num2 = (!allowNull2) ? 0f : _columns[1].NullValue.floatValue;
				decimal decimalValue = _resultColumn.NullValue.decimalValue; for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
						continue;
					}
					res[i] = (decimal)(col1[i] - col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (decimal)(col1[j] - col2[j]);
			}
		}




		/// <summary>
		/// Here the second operand is decimal. C# has no implicit conversion between double and
		/// decimal, so each element is explicitly converted to double before subtracting.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				// The decimal sentinel is compared with the decimal elements as decimals, so the
				// null test sees the exact stored value before any conversion.
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
						continue;
					}
					// Converting to double can drop digits a decimal holds, beyond about 15 to 17
					// significant digits. Example: 5.5 - 2.25m gives 3.25, stored as 3.
					res[i] = (long)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (long)(col1[j] - (double)col2[j]);
			}
		}
		/// <summary>
		/// Same double-minus-decimal flow with an int result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
						continue;
					}
					// Example: 1.0 - 3.75m is -2.75, stored as -2.
					res[i] = (int)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (int)(col1[j] - (double)col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a short result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
						continue;
					}
					res[i] = (short)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (short)(col1[j] - (double)col2[j]);
			}
		}
		/// <summary>
		/// Same flow with an sbyte result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
						continue;
					}
					res[i] = (sbyte)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (sbyte)(col1[j] - (double)col2[j]);
			}
		}
		/// <summary>
		/// Same flow with a byte result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
						continue;
					}
					res[i] = (byte)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (byte)(col1[j] - (double)col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a char result.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
						continue;
					}
					res[i] = (char)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (char)(col1[j] - (double)col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a double result; the only precision lost is in the decimal-to-double
		/// conversion of the second operand.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
						continue;
					}
					res[i] = (double)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (double)(col1[j] - (double)col2[j]);
			}
		}

		/// <summary>
		/// Same flow with a float result; precision can be lost twice, converting the decimal to
		/// double and then rounding the difference to float.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double num = (!allowNull) ? 0.0 : _columns[0].NullValue.doubleValue;
				decimal num2 = (!allowNull2) ? 0m : _columns[1].NullValue.decimalValue;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled)
					{
						break;
					}
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
						continue;
					}
					// Example: 0.5 - 0.25m is 0.25, which float holds exactly.
					res[i] = (float)(col1[i] - (double)col2[i]);
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (_cancelled)
				{
					break;
				}
				res[j] = (float)(col1[j] - (double)col2[j]);
			}
		}
		//----- End Binary Operation Implementations
	}
}
