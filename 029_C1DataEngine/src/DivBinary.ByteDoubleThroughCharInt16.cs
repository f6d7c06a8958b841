/*
 * Divides two column arrays element by element and writes each quotient, converted to the result
 * element type, into a third array. Each Op override handles one combination of dividend, divisor
 * and result types: byte by double, float or decimal, and char by long, int or short. Every
 * override reads the same inherited state: _allowNull, the operand columns _columns[0] and
 * _columns[1], and _resultColumn, whose NullValue supplies the marker values. When nulls are
 * allowed, a row where either operand equals its column's marker receives the result column's
 * marker instead of a quotient. The divisor type decides the arithmetic: a zero double or float
 * divisor gives infinity or NaN without throwing, while a zero decimal or integer divisor throws
 * DivideByZeroException.
 */
namespace C1.DataEngine
{
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Byte by double into char: the byte promotes to double, and the char cast drops the
		/// fraction toward zero, so 7 / 2.0 = 3.5 stores (char)3. A zero divisor gives an infinity,
		/// whose char conversion in an unchecked context is an unspecified value.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			// When _allowNull is false, no row is compared with a marker and every row is divided.
			if (this._allowNull)
			{
				// Flags, markers and the result marker are read once before the loop, so each
				// iteration touches only the three arrays.
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				// A column that does not allow nulls gets a default of 0 here, but that default is
				// never compared, because the && on its flag short-circuits first.
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				double val2 = (b2) ? this._columns[1].NullValue.doubleValue : 0;
				char nullVal = this._resultColumn.NullValue.charValue;
				for (int idx = 0; idx < count; idx++)
				{
					// The marker test runs before the division, so a row whose divisor equals the
					// divisor column's marker is never divided. Either operand matching is enough
					// to mark the row.
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						// Marked rows take the result column's own marker, not either operand's
						// marker.
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (char)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				// Only indexes 0 to count - 1 are written, and a count of zero or less writes
				// nothing. An array shorter than count throws IndexOutOfRangeException partway
				// through, after the earlier rows have already been stored.
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (char)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by double into double: the quotient is already double. A zero divisor stores an
		/// infinity, or NaN when the dividend is also 0, and never throws.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				double val2 = (b2) ? this._columns[1].NullValue.doubleValue : 0;
				double nullVal = this._resultColumn.NullValue.doubleValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (double)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (double)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// The division runs in double and is then rounded to float, so precision beyond float is
		/// lost only at the store.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				double val2 = (b2) ? this._columns[1].NullValue.doubleValue : 0;
				float nullVal = this._resultColumn.NullValue.floatValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (float)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (float)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by double into decimal, converting through double.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				double val2 = (b2) ? this._columns[1].NullValue.doubleValue : 0;
				decimal nullVal = this._resultColumn.NullValue.decimalValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The conversion from double to decimal throws OverflowException for
						// infinity or NaN, so a zero divisor fails here instead of storing a
						// value; 1 / 8.0 = 0.125 converts to 0.125m.
						res[idx] = (decimal)(double)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (decimal)(double)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by float: the byte promotes to float and the division runs in single precision
		/// before the long cast truncates, so 10 / 4f = 2.5f stores 2.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				long nullVal = this._resultColumn.NullValue.longValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (long)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// The int cast drops the fraction toward zero. An infinite quotient from a zero divisor
		/// has no int value, and in an unchecked context the conversion yields an unspecified
		/// value.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				int nullVal = this._resultColumn.NullValue.intValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (int)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (int)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// A byte dividend over a float divisor of magnitude 0.5 or more stays within ±510, which
		/// fits a short; smaller divisors can exceed short range.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				short nullVal = this._resultColumn.NullValue.shortValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (short)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (short)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// An sbyte holds -128 to 127, so a quotient such as 255 / 1f = 255 lies outside it, and an
		/// unchecked float-to-sbyte cast of such a value is unspecified.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				sbyte nullVal = this._resultColumn.NullValue.sbyteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (sbyte)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (sbyte)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// The quotient is truncated toward zero, so 200 / 3f ≈ 66.67 stores 66; a negative divisor
		/// gives a negative quotient outside byte range.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				byte nullVal = this._resultColumn.NullValue.byteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (byte)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (byte)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Same float division as above, truncated to a UTF-16 code unit value.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				char nullVal = this._resultColumn.NullValue.charValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (char)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (char)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by float into double.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				double nullVal = this._resultColumn.NullValue.doubleValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The float quotient widens to double only after the division, so it keeps
						// float precision: 1 / 3f stores the double value of the float 0.33333334,
						// not 1/3 computed in double.
						res[idx] = col1[idx] / col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = col1[idx] / col2[idx];
				}
			}
		}

		/// <summary>
		/// Byte by float into float: the division is already single precision, so the stored value
		/// is exactly the float quotient.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				float nullVal = this._resultColumn.NullValue.floatValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						res[idx] = (float)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (float)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by float into decimal, converting through float.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				float val2 = (b2) ? this._columns[1].NullValue.floatValue : 0;
				decimal nullVal = this._resultColumn.NullValue.decimalValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The conversion from float to decimal throws OverflowException for
						// infinity or NaN, so a zero divisor throws here rather than being stored.
						res[idx] = (decimal)(float)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (decimal)(float)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Byte by decimal: the byte promotes to decimal and the division is decimal, so a zero
		/// divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				long nullVal = this._resultColumn.NullValue.longValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The conversion from decimal to long truncates toward zero, so 7 / 2.5m =
						// 2.8m stores 2. A divisor small enough to push the quotient past long
						// range makes the conversion throw OverflowException.
						res[idx] = (long)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Unlike the long overload above, this one truncates the divisor to byte before dividing.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				int nullVal = this._resultColumn.NullValue.intValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The decimal divisor is truncated to byte first, so the division is
						// integer division of two bytes: 7 and 2.9m give 7 / 2 = 3. A divisor
						// between 0 and 1 truncates to 0 and throws DivideByZeroException, and one
						// at 256 or more, or at -1 or less, throws OverflowException in the byte
						// conversion.
						res[idx] = (int)(col1[idx] / (byte)col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (int)(col1[idx] / (byte)col2[idx]);
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				short nullVal = this._resultColumn.NullValue.shortValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The same byte-by-byte integer division as the int overload. The quotient
						// lies in 0 to 255, so the short cast never loses a value.
						res[idx] = (short)(col1[idx] / (byte)col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (short)(col1[idx] / (byte)col2[idx]);
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				sbyte nullVal = this._resultColumn.NullValue.sbyteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The byte quotient lies in 0 to 255. Values above 127 do not fit an
						// sbyte, so in an unchecked context 200 / 1 stores -56.
						res[idx] = (sbyte)(col1[idx] / (byte)col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (sbyte)(col1[idx] / (byte)col2[idx]);
				}
			}
		}

		/// <summary>
		/// Here the divisor is not truncated; the full decimal quotient is converted.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				byte nullVal = this._resultColumn.NullValue.byteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The conversion from decimal to byte throws OverflowException when the
						// truncated quotient is outside 0 to 255, for example 200 / 0.5m = 400 or
						// any negative divisor with a dividend of 1 or more.
						res[idx] = (byte)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (byte)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				char nullVal = this._resultColumn.NullValue.charValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The divisor is truncated to byte as in the int overload, and the
						// quotient of 0 to 255 always fits a char.
						res[idx] = (char)(col1[idx] / (byte)col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (char)(col1[idx] / (byte)col2[idx]);
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				double nullVal = this._resultColumn.NullValue.doubleValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The exact decimal quotient is rounded to the nearest double, so 1 / 3m
						// becomes the double closest to one third. A zero divisor throws before
						// any conversion.
						res[idx] = (double)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (double)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				float nullVal = this._resultColumn.NullValue.floatValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The divisor is truncated to byte and the int quotient is converted to
						// float, so the fraction is lost before the store: 7 and 2.9m give 3f, not
						// about 2.41.
						res[idx] = col1[idx] / (byte)col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = col1[idx] / (byte)col2[idx];
				}
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				byte val1 = (b1) ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val2 = (b2) ? this._columns[1].NullValue.decimalValue : 0;
				decimal nullVal = this._resultColumn.NullValue.decimalValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// Decimal division keeps up to 28 significant digits, so 1 / 8m stores
						// exactly 0.125m; a zero divisor throws DivideByZeroException.
						res[idx] = (decimal)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (decimal)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Char by long: the char is read as its numeric code unit value.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				long nullVal = this._resultColumn.NullValue.longValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// Casts bind before the division, so only the char goes through ulong and
						// then long. That keeps 0 to 65535 unchanged, and the long division then
						// truncates toward zero: 65 / -2 = -32. A zero divisor throws
						// DivideByZeroException.
						res[idx] = (long)(ulong)col1[idx] / col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(ulong)col1[idx] / col2[idx];
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				int nullVal = this._resultColumn.NullValue.intValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The dividend is at most 65535 and the divisor is a nonzero integer, so
						// the quotient's magnitude never exceeds 65535, and the int cast is
						// lossless.
						res[idx] = (int)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (int)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				short nullVal = this._resultColumn.NullValue.shortValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The quotient can reach 65535, past the short maximum of 32767, so in an
						// unchecked context 40000 / 1 stores -25536.
						res[idx] = (short)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (short)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				sbyte nullVal = this._resultColumn.NullValue.sbyteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The quotient can leave -128 to 127; in an unchecked context the low 8
						// bits are kept, so 200 / 1 stores -56.
						res[idx] = (sbyte)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (sbyte)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				byte nullVal = this._resultColumn.NullValue.byteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// In an unchecked context only the low 8 bits survive: 300 / 1 stores 44,
						// and 10 / -1 = -10 stores 246.
						res[idx] = (byte)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (byte)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				char nullVal = this._resultColumn.NullValue.charValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// A negative divisor gives a negative long quotient, and in an unchecked
						// context the char cast keeps its low 16 bits, so 10 / -1 stores 65526.
						res[idx] = (char)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (char)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				double nullVal = this._resultColumn.NullValue.doubleValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The long division finishes before the implicit widening to double, so 7
						// / 2 stores 3.0, not 3.5.
						res[idx] = (long)(ulong)col1[idx] / col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(ulong)col1[idx] / col2[idx];
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				float nullVal = this._resultColumn.NullValue.floatValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The integer quotient has a magnitude of at most 65535, below 2^24, so
						// its conversion to float is exact; the fraction is still dropped by the
						// long division.
						res[idx] = (long)(ulong)col1[idx] / col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(ulong)col1[idx] / col2[idx];
				}
			}
		}

		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				long val2 = (b2) ? this._columns[1].NullValue.longValue : 0;
				decimal nullVal = this._resultColumn.NullValue.decimalValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The long quotient converts to decimal exactly, but the fraction was
						// already dropped, so 7 / 2 stores 3m.
						res[idx] = (decimal)((long)(ulong)col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (decimal)((long)(ulong)col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Char by int: the char promotes to int, so this is int division that truncates toward
		/// zero and throws DivideByZeroException on a zero divisor.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				long nullVal = this._resultColumn.NullValue.longValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The int quotient widens to long without change; because the dividend is
						// nonnegative, the int.MinValue / -1 case cannot occur.
						res[idx] = (long)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				int nullVal = this._resultColumn.NullValue.intValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// Both operands are already int, so the stored value is exactly the
						// truncated int quotient.
						res[idx] = (int)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (int)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				short nullVal = this._resultColumn.NullValue.shortValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// Quotients above 32767, such as 40000 / 1, wrap to negative shorts in an
						// unchecked context.
						res[idx] = (short)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (short)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				sbyte nullVal = this._resultColumn.NullValue.sbyteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// In an unchecked context the sbyte cast keeps the low 8 bits, so 200 / 1
						// stores -56.
						res[idx] = (sbyte)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (sbyte)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				byte nullVal = this._resultColumn.NullValue.byteValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// In an unchecked context the byte cast keeps the low 8 bits, so 300 / 1
						// stores 44 and 10 / -1 stores 246.
						res[idx] = (byte)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (byte)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				char nullVal = this._resultColumn.NullValue.charValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// A negative int quotient keeps its low 16 bits in an unchecked context,
						// so 10 / -1 stores 65526.
						res[idx] = (char)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (char)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				double nullVal = this._resultColumn.NullValue.doubleValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The int division truncates before the implicit widening, so 9 / 4 stores
						// 2.0.
						res[idx] = col1[idx] / col2[idx];
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = col1[idx] / col2[idx];
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				float nullVal = this._resultColumn.NullValue.floatValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The quotient's magnitude is at most 65535, so the float conversion is
						// exact.
						res[idx] = (float)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (float)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				int val2 = (b2) ? this._columns[1].NullValue.intValue : 0;
				decimal nullVal = this._resultColumn.NullValue.decimalValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// Conversion of the int quotient to decimal is exact; only the fraction
						// lost by integer division is missing, so 7 / 2 stores 3m.
						res[idx] = (decimal)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (decimal)(col1[idx] / col2[idx]);
				}
			}
		}

		/// <summary>
		/// Char by short: both operands promote to int, so the arithmetic matches the char-by-int
		/// overloads.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				short val2 = (b2) ? this._columns[1].NullValue.shortValue : (short)0;
				long nullVal = this._resultColumn.NullValue.longValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// A negative short divisor gives a quotient truncated toward zero, so 100
						// / -3 stores -33.
						res[idx] = (long)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (long)(col1[idx] / col2[idx]);
				}
			}
		}

		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b1 = this._columns[0].AllowNull;
				bool b2 = this._columns[1].AllowNull;
				char val1 = (b1) ? this._columns[0].NullValue.charValue : (char)0;
				short val2 = (b2) ? this._columns[1].NullValue.shortValue : (short)0;
				int nullVal = this._resultColumn.NullValue.intValue;
				for (int idx = 0; idx < count; idx++)
				{
					if ((b1 && val1 == col1[idx]) || (b2 && val2 == col2[idx]))
					{
						res[idx] = nullVal;
					}
					else
					{
						// The int quotient is stored unchanged; a zero short divisor throws
						// DivideByZeroException before anything is written for that row.
						res[idx] = (int)(col1[idx] / col2[idx]);
					}
				}
			}
			else
			{
				for (int idx = 0; idx < count; idx++)
				{
					res[idx] = (int)(col1[idx] / col2[idx]);
				}
			}
		}
	}
}
