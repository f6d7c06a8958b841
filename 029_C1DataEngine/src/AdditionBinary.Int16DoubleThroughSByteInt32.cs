/*
 * Adds two column buffers element by element and writes each sum into a result buffer whose
 * element type may differ from both inputs. The overloads here take a short left operand with a
 * double, float or decimal right operand, or an sbyte left operand with a long or int right
 * operand. Their results are long, int, short, sbyte, byte or char, plus double, float or decimal
 * for every pair except sbyte with int. Every overload has the same shape. When the inherited
 * _allowNull flag is set, it reads the null sentinels of _columns[0], _columns[1] and
 * _resultColumn once, then writes the result sentinel into any row where a null-enabled input
 * matches its sentinel; otherwise it runs a plain add loop. The conversion to the result type
 * decides how each sum is rounded, wrapped or rejected.
 */
using System.Data.Common;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Supplies the typed Op overrides of BinaryOperation for addition, each chosen by the static
	/// types of the two operand arrays and the result array. No overload checks lengths: each array
	/// needs at least count elements, or the loop throws IndexOutOfRangeException after the earlier
	/// rows were already written. A count of zero or less leaves res untouched. Integer narrowings
	/// below keep the low-order bits in an unchecked context; in a checked context they throw
	/// OverflowException instead.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Short plus double is a double addition, and the (long) cast truncates the sum toward
		/// zero: 5 + 2.9 = 7.9 becomes 7, and 5 + (-7.9) = -2.9 becomes -2. A sum outside the long
		/// range, or NaN, gives an unspecified long in an unchecked context rather than a wrapped
		/// one.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			// The null-aware path runs only when the inherited _allowNull is set; with it clear,
			// every row is summed and no input value is treated as missing.
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				// Sentinels are read once before the loop rather than per row. When a column
				// disallows nulls, 0 is only a placeholder: the flag in the row test keeps it from
				// ever matching, so genuine zero values in that column are still added.
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				// Null rows receive the result column's own sentinel, typed to match res; it is
				// not derived from the input sentinels.
				long aResV = _resultColumn.NullValue.longValue;
				for (int ii = 0; ii < count; ii++)
				{
					// A row counts as null when either null-enabled operand equals its column's
					// sentinel exactly, and the other operand is then ignored. With a left
					// sentinel of -1 and a row of (-1, 3.5), the row gets aResV instead of 2.5.
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (long)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				// Without null handling every row is added and converted exactly as in the
				// non-null branch above, so sentinel values are summed like any other number.
				for (int ii = 0; ii < count; ii++)
					res[ii] = (long)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero into int, so 100 + 0.99 gives 100. Sums outside
		/// the int range, or NaN, yield an unspecified int in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				int aResV = _resultColumn.NullValue.intValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (int)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (int)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the double sum to short. Because the addition is done in double and not in
		/// short, 32767 + 1.0 does not wrap: 32768 is outside the short range, so the result is
		/// unspecified in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				short aResV = _resultColumn.NullValue.shortValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (short)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (short)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the double sum toward zero into sbyte. Sums strictly between -129 and 128 keep
		/// their integral part, so -3 + 0.5 = -2.5 becomes -2; anything else gives an unspecified
		/// sbyte.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte aResV = _resultColumn.NullValue.sbyteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (sbyte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (sbyte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the double sum toward zero into byte. Sums strictly between -1 and 256 keep
		/// their integral part, so -0.5 becomes 0 and 255.7 becomes 255; -1, 256 or beyond give an
		/// unspecified byte in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				byte aResV = _resultColumn.NullValue.byteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (byte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (byte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The double sum is truncated to a UTF-16 code unit, so 65 + 0.9 = 65.9 stores char 65.
		/// Only sums strictly between -1 and 65536 convert this way; others give an unspecified
		/// char.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				char aResV = _resultColumn.NullValue.charValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (char)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (char)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The sum is already a double, so it is stored with no conversion; the short operand
		/// widens to double exactly.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				double aResV = _resultColumn.NullValue.doubleValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// Computes the sum in double and then rounds it to the nearest float. A sum beyond the
		/// float range becomes positive or negative infinity rather than throwing.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				float aResV = _resultColumn.NullValue.floatValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (float)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (float)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The double sum is converted to decimal, and that conversion is always checked. NaN,
		/// infinity or a magnitude beyond the decimal range throws OverflowException, which leaves
		/// later rows unwritten.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				double b = fAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				decimal aResV = _resultColumn.NullValue.decimalValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (decimal)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (decimal)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Short plus float is a float addition, so the sum carries float precision of about 24
		/// significant bits before the (long) cast truncates it toward zero. Out-of-range or NaN
		/// sums give an unspecified long.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				long aResV = _resultColumn.NullValue.longValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (long)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (long)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into int: 3 + 0.75f = 3.75 gives 3, and 3 +
		/// (-3.75f) = -0.75 gives 0.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				int aResV = _resultColumn.NullValue.intValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (int)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (int)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the float sum to short. Sums strictly between -32769 and 32768 keep their
		/// integral part; others give an unspecified short instead of wrapping.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				short aResV = _resultColumn.NullValue.shortValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (short)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (short)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the float sum to sbyte, so 120 + 7.9f = 127.9 gives 127. The sum 120 + 8f =
		/// 128 lies outside sbyte and gives an unspecified value.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				sbyte aResV = _resultColumn.NullValue.sbyteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (sbyte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (sbyte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the float sum to byte, so 200 + 55.5f = 255.5 gives 255. Sums at or below -1,
		/// or at or above 256, give an unspecified byte.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				byte aResV = _resultColumn.NullValue.byteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (byte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (byte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Truncates the float sum to a char code unit; only sums strictly between -1 and 65536
		/// keep their integral part.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				char aResV = _resultColumn.NullValue.charValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (char)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (char)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Adds in float and widens to double only when storing, so the stored value keeps float
		/// rounding even though the result column holds doubles.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				double aResV = _resultColumn.NullValue.doubleValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// The sum is already a float and is stored unchanged; every short value widens to float
		/// exactly because it fits in float's 24-bit significand.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				float aResV = _resultColumn.NullValue.floatValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// The float sum is converted to decimal, and that conversion is checked: NaN, infinity or
		/// a value beyond the decimal range throws OverflowException.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				float b = fAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				decimal aResV = _resultColumn.NullValue.decimalValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (decimal)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (decimal)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Short plus decimal is a decimal addition, and the (long) cast truncates the sum toward
		/// zero, so 10 + 2.9m = 12.9m gives 12. Because decimal conversions are checked, a sum
		/// outside the long range throws OverflowException instead of wrapping.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				long aResV = _resultColumn.NullValue.longValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (long)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (long)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The decimal sum is truncated toward zero into int, so 10 + (-2.9m) = 7.1m gives 7. A sum
		/// outside the int range throws OverflowException.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				int aResV = _resultColumn.NullValue.intValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (int)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (int)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Unlike the long and int overloads, this one truncates the decimal operand to short
		/// before adding, then narrows the int sum of the two shorts. With 10 and -2.9m,
		/// (short)-2.9m is -2 and the row gets 8, not the 7 that truncating 7.1m would give.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				short aResV = _resultColumn.NullValue.shortValue;
				for (int ii = 0; ii < count; ii++)
				{
					// The inner (short) conversion throws OverflowException when the truncated
					// decimal lies outside -32768..32767, while the outer cast keeps low bits
					// silently: 30000 + 30000m gives 60000, stored as -5536.
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (short)(col1[ii] + (short)col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (short)(col1[ii] + (short)col2[ii]);
			}
		}

		/// <summary>
		/// Uses the same order as the short overload: col2 is cut to short, the two shorts are
		/// added as int and the low 8 bits are kept. So 100 + 50.7m becomes 150 and is stored as
		/// -106.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte aResV = _resultColumn.NullValue.sbyteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (sbyte)(col1[ii] + (short)col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (sbyte)(col1[ii] + (short)col2[ii]);
			}
		}

		/// <summary>
		/// Truncates col2 to short, adds as int and keeps the low 8 bits. For -1 + 0.5m,
		/// (short)0.5m is 0, the sum is -1 and the stored byte is 255.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				byte aResV = _resultColumn.NullValue.byteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (byte)(col1[ii] + (short)col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (byte)(col1[ii] + (short)col2[ii]);
			}
		}

		/// <summary>
		/// Truncates col2 to short, adds as int and keeps the low 16 bits as a char code unit, so a
		/// negative sum wraps: -1 becomes 65535.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				char aResV = _resultColumn.NullValue.charValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (char)(col1[ii] + (short)col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (char)(col1[ii] + (short)col2[ii]);
			}
		}

		/// <summary>
		/// The decimal sum is rounded to the nearest double. This never throws, but digits beyond a
		/// double's precision are lost.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				double aResV = _resultColumn.NullValue.doubleValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (double)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (double)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The decimal sum is rounded to the nearest float, keeping roughly 7 significant digits.
		/// The decimal range fits inside float, so no exception occurs here.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				float aResV = _resultColumn.NullValue.floatValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (float)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (float)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Pure decimal addition with the short widened exactly. It throws OverflowException only
		/// when col2 lies so close to a decimal limit that adding a short leaves the range.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				short a = fAllowNull1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal b = fAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				decimal aResV = _resultColumn.NullValue.decimalValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// Sbyte plus long is a long addition stored as is. In an unchecked context a sum past
		/// long.MaxValue wraps, so 1 + long.MaxValue gives long.MinValue.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				long aResV = _resultColumn.NullValue.longValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// Keeps the low 32 bits of the long sum, so 1 + 4294967296 = 4294967297 is stored as 1.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				int aResV = _resultColumn.NullValue.intValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (int)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (int)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 16 bits of the long sum: 1 + 65536 gives 1, and 100 + 32767 = 32867 gives
		/// -32669.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				short aResV = _resultColumn.NullValue.shortValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (short)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (short)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of the long sum as a signed value, so 100 + 100 = 200 is stored as
		/// -56.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte aResV = _resultColumn.NullValue.sbyteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (sbyte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (sbyte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of the long sum: -1 + 0 is stored as 255, and 10 + 250 = 260 is
		/// stored as 4.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				byte aResV = _resultColumn.NullValue.byteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (byte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (byte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 16 bits of the long sum as a char code unit: a sum of -1 becomes 65535,
		/// and 5 + 65536 becomes 5.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				char aResV = _resultColumn.NullValue.charValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (char)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (char)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// The long sum converts implicitly to double, which is exact only while its magnitude is
		/// at most 2^53; larger sums are rounded.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				double aResV = _resultColumn.NullValue.doubleValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// The long sum converts implicitly to float, which is exact only up to 2^24 = 16777216 in
		/// magnitude, so 1 + 16777216 is stored as 16777216.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				float aResV = _resultColumn.NullValue.floatValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// The long sum converts exactly to decimal, but the addition itself happens in long first,
		/// so an overflowing sum wraps before the conversion.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long b = fAllowNull2 ? _columns[1].NullValue.longValue : 0;
				decimal aResV = _resultColumn.NullValue.decimalValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// Sbyte plus int is an int addition that widens to long only afterwards, so it wraps at
		/// the int range: 1 + int.MaxValue is stored as -2147483648, not 2147483648.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				long aResV = _resultColumn.NullValue.longValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// The int sum is stored directly, so in an unchecked context 1 + int.MaxValue wraps to
		/// int.MinValue.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				int aResV = _resultColumn.NullValue.intValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = col1[ii] + col2[ii];       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = col1[ii] + col2[ii];
			}
		}

		/// <summary>
		/// Keeps the low 16 bits of the int sum, so 1 + 32767 = 32768 is stored as -32768.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				short aResV = _resultColumn.NullValue.shortValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (short)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (short)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of the int sum as a signed value, so 127 + 1 = 128 is stored as
		/// -128.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte aResV = _resultColumn.NullValue.sbyteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (sbyte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (sbyte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of the int sum: 1 + 255 = 256 is stored as 0, and -1 + 0 is stored
		/// as 255.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				byte aResV = _resultColumn.NullValue.byteValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (byte)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (byte)(col1[ii] + col2[ii]);
			}
		}

		/// <summary>
		/// Keeps the low 16 bits of the int sum as a char code unit, so -128 + 0 is stored as
		/// 65408.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fAllowNull1 = _columns[0].AllowNull;
				bool fAllowNull2 = _columns[1].AllowNull;
				sbyte a = fAllowNull1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				int b = fAllowNull2 ? _columns[1].NullValue.intValue : 0;
				char aResV = _resultColumn.NullValue.charValue;
				for (int ii = 0; ii < count; ii++)
				{
					if ((fAllowNull1 && (a == col1[ii])) || (fAllowNull2 && (b == col2[ii]))) 	res[ii] = aResV;
					else																		res[ii] = (char)(col1[ii] + col2[ii]);       
				}
			}
			else
			{
				for (int ii = 0; ii < count; ii++)
					res[ii] = (char)(col1[ii] + col2[ii]);
			}
		}
	}
}
