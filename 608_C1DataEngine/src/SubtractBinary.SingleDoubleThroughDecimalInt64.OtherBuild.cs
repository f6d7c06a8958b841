/*
 * Computes element-wise differences col1[i] - col2[i] for pairs of typed arrays and writes each
 * one, converted to the result array's element type, into res. Each method handles one combination
 * of operand types and result type. The float/double, float/float, float/decimal and decimal/long
 * groups differ only in how the operands are widened or narrowed before and after the subtraction.
 * When _merge is set, a method first reads the null values of _dcs[0], _dcs[1] and _dcd once. It
 * then writes the _dcd null value wherever either operand equals its column's null value. Every
 * loop stops at the first index where _cancel is found set, and res entries from that index onward
 * keep what they held before.
 */
namespace C1.DataEngine
{
	partial class SubtractBinary : BinaryArrayOperation
	{
		/// <summary>
		/// The float operand is widened to double, so the difference is computed in double
		/// precision and then truncated toward zero into a byte. Example: 3.75f - 1.5 = 2.25, which
		/// is stored as 2. In this unchecked context, a difference outside 0..255 gives an
		/// unspecified byte instead of throwing. col1, col2 and res must each hold at least count
		/// elements.
		/// </summary>
		internal override void ComputeFloatDoubleToByte(float[] col1, double[] col2, byte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				// When a column has no null value, this 0 is never compared, because the hasNull
				// flags guard every comparison in the loop.
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Double : 0;
				// The target null value is read once, before the loop, so each row only compares
				// against cached values.
				byte tgtNullValue = _dcd.NullValue.Byte;

				// _cancel is tested before every element. Once it is set, the loop exits and the
				// remaining res entries are left untouched.
				for (int i = 0; i < count && !_cancel; i++)
				{
					// && binds tighter than ||, so a row becomes null when either operand matches
					// its own column's null value. For example, if only column 2 is nullable and
					// col2[i] equals its null value, col1[i] is not looked at.
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((byte)(col1[i] - col2[i]));
				}
			}
			else
			{
				// This branch makes no null checks, so a value equal to a column's null value is
				// subtracted like any other number.
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((byte)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// This follows the same path as the byte variant, but the double difference is truncated
		/// to a UTF-16 code unit. Example: 67.9f - 2.0 = 65.9, which is stored as (char)65.
		/// Differences outside 0..65535 give an unspecified value.
		/// </summary>
		internal override void ComputeFloatDoubleToChar(float[] col1, double[] col2, char[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Double : 0;
				char tgtNullValue = _dcd.NullValue.Char;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((char)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((char)(col1[i] - col2[i]));
				}
			}
		}
		/// <summary>
		/// The float is widened before the subtraction, so the stored value is the difference at
		/// full double precision. The outer cast does not change it.
		/// </summary>
		internal override void ComputeFloatDoubleToDouble(float[] col1, double[] col2, double[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Double : 0;
				double tgtNullValue = _dcd.NullValue.Double;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((double)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((double)(col1[i] - col2[i]));
				}
			}
		}
		/// <summary>
		/// The difference is computed in double and then rounded to the nearest float. A small
		/// difference between large operands can round away, and a double difference beyond float
		/// range becomes infinity.
		/// </summary>
		internal override void ComputeFloatDoubleToFloat(float[] col1, double[] col2, float[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Double : 0;
				float tgtNullValue = _dcd.NullValue.Float;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((float)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((float)(col1[i] - col2[i]));
				}
			}
		}
		/// <summary>
		/// The double difference is converted to decimal. This throws OverflowException when the
		/// difference is NaN, infinite or outside decimal range, because unchecked does not
		/// suppress decimal conversions. In the merge branch, rows that match a null value are
		/// filtered first and never reach this conversion.
		/// </summary>
		internal override void ComputeFloatDoubleToDecimal(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Double : 0;
				decimal tgtNullValue = _dcd.NullValue.Decimal;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((decimal)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((decimal)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// Both operands are float, so the subtraction happens in float precision before the
		/// truncation to long. Example: 10.5f - 0.25f = 10.25f, which is stored as 10. A difference
		/// of -2.5f stores -2, because truncation is toward zero.
		/// </summary>
		internal override void ComputeFloatFloatToLong(float[] col1, float[] col2, long[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				long tgtNullValue = _dcd.NullValue.Long;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((long)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((long)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// This matches the long variant with an int target. A float difference beyond int range
		/// yields an unspecified int rather than an exception.
		/// </summary>
		internal override void ComputeFloatFloatToInt(float[] col1, float[] col2, int[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				int tgtNullValue = _dcd.NullValue.Int;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((int)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((int)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The float difference is truncated to short. For example, 100.9f - 0.4f is about 100.5f
		/// and stores 100.
		/// </summary>
		internal override void ComputeFloatFloatToShort(float[] col1, float[] col2, short[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				short tgtNullValue = _dcd.NullValue.Short;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((short)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((short)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// An sbyte covers only -128..127. Differences outside that range give an unspecified sbyte
		/// in this unchecked conversion.
		/// </summary>
		internal override void ComputeFloatFloatToSByte(float[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				sbyte tgtNullValue = _dcd.NullValue.SByte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((sbyte)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((sbyte)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// A negative difference such as 1f - 2f = -1f lies outside byte range, so the stored byte
		/// is unspecified rather than an error.
		/// </summary>
		internal override void ComputeFloatFloatToByte(float[] col1, float[] col2, byte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				byte tgtNullValue = _dcd.NullValue.Byte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((byte)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((byte)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The float difference is truncated to a char code unit. For example, 97.5f - 0.5f = 97f
		/// stores 'a'.
		/// </summary>
		internal override void ComputeFloatFloatToChar(float[] col1, float[] col2, char[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				char tgtNullValue = _dcd.NullValue.Char;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((char)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((char)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The subtraction is done in float, and only the float result is widened to double. The
		/// stored value therefore carries float rounding, and the double target adds no precision.
		/// </summary>
		internal override void ComputeFloatFloatToDouble(float[] col1, float[] col2, double[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				double tgtNullValue = _dcd.NullValue.Double;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Both operands and the result are float, so the cast does not alter the value. NaN and
		/// infinities pass through unchanged.
		/// </summary>
		internal override void ComputeFloatFloatToFloat(float[] col1, float[] col2, float[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				float tgtNullValue = _dcd.NullValue.Float;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((float)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((float)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// Converting the float difference to decimal throws OverflowException for NaN, infinity or
		/// a magnitude beyond decimal range, even inside unchecked.
		/// </summary>
		internal override void ComputeFloatFloatToDecimal(float[] col1, float[] col2, decimal[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Float : 0;
				decimal tgtNullValue = _dcd.NullValue.Decimal;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((decimal)(col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((decimal)(col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// Each decimal operand is narrowed to float before the subtraction, so digits beyond float
		/// precision are rounded away first. Example: 1.5f - 0.25m becomes 1.5f - 0.25f = 1.25f,
		/// which is stored as 1. The null test on column 2 compares decimals directly, so that test
		/// is exact.
		/// </summary>
		internal override void ComputeFloatDecimalToLong(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				// decimal.Zero is only a placeholder. hasNull2 guards every use of nullValue2.
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				long tgtNullValue = _dcd.NullValue.Long;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((long)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((long)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// The difference is computed in float and then truncated to int. A float result outside
		/// int range gives an unspecified int.
		/// </summary>
		internal override void ComputeFloatDecimalToInt(float[] col1, decimal[] col2, int[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				int tgtNullValue = _dcd.NullValue.Int;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((int)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((int)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// A difference such as 40000.5f - 0.5m = 40000f lies outside short range, so the stored
		/// short is unspecified.
		/// </summary>
		internal override void ComputeFloatDecimalToShort(float[] col1, decimal[] col2, short[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				short tgtNullValue = _dcd.NullValue.Short;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((short)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((short)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// Truncation is toward zero, so 5.75f - 10m = -4.25f stores -4.
		/// </summary>
		internal override void ComputeFloatDecimalToSByte(float[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				sbyte tgtNullValue = _dcd.NullValue.SByte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((sbyte)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((sbyte)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// Example: 300.5f - 0.5m = 300f lies outside 0..255 and yields an unspecified byte.
		/// </summary>
		internal override void ComputeFloatDecimalToByte(float[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				byte tgtNullValue = _dcd.NullValue.Byte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((byte)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((byte)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// The float difference is truncated to a code unit. For example, 66.25f - 1m = 65.25f
		/// stores 'A'.
		/// </summary>
		internal override void ComputeFloatDecimalToChar(float[] col1, decimal[] col2, char[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				char tgtNullValue = _dcd.NullValue.Char;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((char)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((char)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// col2 is cast to float first, so the subtraction runs in float. The float result is then
		/// widened to double, and the double target gains no precision.
		/// </summary>
		internal override void ComputeFloatDecimalToDouble(float[] col1, decimal[] col2, double[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				double tgtNullValue = _dcd.NullValue.Double;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked(col1[i] - (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Both sides are float before the subtraction, so the outer cast does not alter the value.
		/// </summary>
		internal override void ComputeFloatDecimalToFloat(float[] col1, decimal[] col2, float[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				float tgtNullValue = _dcd.NullValue.Float;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((float)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((float)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// Both the decimal operand and the result are decimal, yet the value passes through float.
		/// For example, 0.1m becomes the nearest float before the subtraction, so the stored
		/// decimal reflects float rounding. The final conversion throws OverflowException when the
		/// float difference is NaN or infinite.
		/// </summary>
		internal override void ComputeFloatDecimalToDecimal(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Float : 0;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Decimal : decimal.Zero;
				decimal tgtNullValue = _dcd.NullValue.Decimal;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((decimal)(col1[i] - (float)col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((decimal)(col1[i] - (float)col2[i]));
				}
			}
		}

		/// <summary>
		/// (long)col1[i] truncates the decimal toward zero and throws OverflowException when the
		/// value is outside long range, whatever unchecked says. The long subtraction itself wraps
		/// on overflow. Example: 7.9m - 3L gives 7 - 3 = 4.
		/// </summary>
		internal override void ComputeDecimalLongToLong(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				long tgtNullValue = _dcd.NullValue.Long;

				for (int i = 0; i < count && !_cancel; i++)
				{
					// Null rows are detected before the cast, so a row whose decimal equals the
					// null value never reaches it. Decimal equality compares values, so 2.0m
					// matches a null value of 2m.
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The long difference is narrowed by keeping its low 32 bits. For example, 4294967297
		/// (2^32 + 1) stores 1.
		/// </summary>
		internal override void ComputeDecimalLongToInt(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				int tgtNullValue = _dcd.NullValue.Int;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((int)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((int)((long)col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// Only the low 16 bits of the long difference are kept. For example, a difference of 70000
		/// stores 4464.
		/// </summary>
		internal override void ComputeDecimalLongToShort(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				short tgtNullValue = _dcd.NullValue.Short;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((short)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((short)((long)col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The low 8 bits are read as signed. For example, a difference of 200 stores -56, and -129
		/// stores 127.
		/// </summary>
		internal override void ComputeDecimalLongToSByte(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				sbyte tgtNullValue = _dcd.NullValue.SByte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((sbyte)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((sbyte)((long)col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// This overload does the same decimal-to-long truncation and then keeps the low 8 bits of
		/// the difference. For example, a difference of -1 stores 255.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				byte tgtNullValue = _dcd.NullValue.Byte;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((byte)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((byte)((long)col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The low 16 bits become a char. For example, 65601 (65536 + 65) stores 'A'.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				char tgtNullValue = _dcd.NullValue.Char;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((char)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((char)((long)col1[i] - col2[i]));
				}
			}
		}

		/// <summary>
		/// The long difference converts implicitly to double. This is exact only up to 2^53 in
		/// magnitude; larger values round to the nearest double.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				double tgtNullValue = _dcd.NullValue.Double;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The implicit long-to-float conversion rounds differences above 2^24 in magnitude. For
		/// example, 16777217 stores 16777216.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				float tgtNullValue = _dcd.NullValue.Float;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((long)col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The long difference converts to decimal exactly, so the only conversion that can throw
		/// is the decimal-to-long cast on col1. The fractional part of col1 is still lost: 2.75m -
		/// 1 stores 1m.
		/// </summary>
		internal override void Combine(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_merge)
			{
				var hasNull1 = _dcs[0].AllowNull;
				var hasNull2 = _dcs[1].AllowNull;
				var nullValue1 = hasNull1 ? _dcs[0].NullValue.Decimal : decimal.Zero;
				var nullValue2 = hasNull2 ? _dcs[1].NullValue.Long : 0;
				decimal tgtNullValue = _dcd.NullValue.Decimal;

				for (int i = 0; i < count && !_cancel; i++)
				{
					if (hasNull1 && nullValue1 == col1[i] || hasNull2 && nullValue2 == col2[i])
						res[i] = tgtNullValue;
					else
						res[i] = unchecked((decimal)((long)col1[i] - col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancel; i++)
				{
					res[i] = unchecked((decimal)((long)col1[i] - col2[i]));
				}
			}
		}
	}
}
