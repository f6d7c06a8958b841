/*
 * Subtracts two typed column arrays element by element, computing col1[i] - col2[i] and writing it
 * into a result array of the result column's type. The operand pairs covered are Single/Single,
 * Single/Decimal, Decimal/Int64, Decimal/Int32 and Decimal/Int16. When a Single meets a Decimal,
 * the Decimal is converted to float before subtracting. When a Decimal meets an integer, the
 * Decimal is truncated to that integer type first. Every overload uses the same inherited state
 * (_allowNull, _columns, _resultColumn, _cancelled): a row where either operand equals its
 * column's NullValue sentinel gets the result column's sentinel, and each loop stops early once
 * _cancelled is set.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Supplies the subtraction loops for each operand and result type combination. _columns[0]
	/// describes the left operand, _columns[1] the right operand and _resultColumn the target. Each
	/// overload reads the sentinels from these once per call, before its loop.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class SubtractBinary : BinaryOperation
	{
		// column type = Decimal
		// operands type = Single,Single
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			// Sentinels are compared only when the operation allows nulls at all; otherwise the
			// plain loop below does no comparisons.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				// A column that does not allow nulls keeps a default sentinel here, but it is
				// never compared, because the b1/b2 test short-circuits first.
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				float nullValue2 = b2 ? _columns[1].NullValue.floatValue : default;
				// The result sentinel is read once, outside the loop, and written for any row
				// where either operand hits its own sentinel.
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				// _cancelled is tested before every element, so after cancellation res[i] and all
				// later slots keep whatever they held. count must not exceed the length of any of
				// the three arrays, or indexing throws; a count of zero or less writes nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test uses exact equality on the raw stored values, before any
					// conversion or subtraction happens.
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				// This loop is the same arithmetic as the nullable branch without the sentinel
				// checks, so every row gets a computed difference.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The difference is taken in float and then converted to decimal, e.g. 1.5f -
					// 0.25f = 1.25f becomes 1.25m. Converting a float NaN or infinity to decimal
					// throws OverflowException.
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		// column type = Int64
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			// The decimal operand is converted to float before subtracting, and the float result
			// is truncated toward zero to long. For example, 10f - 2.75m gives 7.25f, which
			// becomes 7, and -10f - 2.75m gives -12.75f, which becomes -12.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				long nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The decimal operand is compared to its sentinel as a decimal, so the float
					// conversion affects only the arithmetic, not the null test.
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Int32
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, int[] res, int count)
		{
			// Same float path as the Int64 overload, narrowed to int with the fraction dropped
			// toward zero, e.g. 3.9f - 1m = 2.9f becomes 2.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				int nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Int16
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, short[] res, int count)
		{
			// Float difference truncated toward zero to short, e.g. 100.6f - 0.5m = 100.1f becomes
			// 100.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = SByte
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
		{
			// Float difference truncated toward zero to sbyte, e.g. 1.5f - 3m = -1.5f becomes -1.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Byte
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, byte[] res, int count)
		{
			// Float difference truncated toward zero to byte, e.g. 10.75f - 0.5m = 10.25f becomes
			// 10.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Char
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, char[] res, int count)
		{
			// The truncated difference is stored as a UTF-16 code unit, e.g. 70f - 5m = 65f
			// becomes 'A'.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Double
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, double[] res, int count)
		{
			// The difference is computed in float and only then widened to double. For example, 0f
			// - 0.1m gives the double value of -0.1f, about -0.10000000149, not exactly -0.1.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] - (float)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] - (float)col2[i];
				}
			}
		}

		// column type = Single
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, float[] res, int count)
		{
			// The subtraction already yields float, so the outer cast changes nothing; precision
			// is that of the converted decimal operand.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (float)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Decimal
		// operands type = Single,Decimal
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			// The decimal result still passes through float precision. For example, 0f -
			// 123456789m becomes 0f - 123456792f, which is stored as -123456792m.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				float nullValue1 = b1 ? _columns[0].NullValue.floatValue : default;
				decimal nullValue2 = b2 ? _columns[1].NullValue.decimalValue : default;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] - (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] - (float)col2[i]);
				}
			}
		}

		// column type = Int64
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			// The decimal operand is truncated toward zero to long before subtracting, e.g. 7.9m -
			// 2 becomes 7 - 2 = 5, and -7.9m - 2 becomes -9. The explicit decimal-to-long
			// conversion throws OverflowException when the value is outside long range.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				long nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test sees the untruncated decimal. With a sentinel of 0m, the value
					// 0.4m is not null even though it truncates to 0.
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] - col2[i];
				}
			}
		}

		// column type = Int32
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			// The difference is computed in long and then narrowed to int, keeping the low 32 bits
			// in an unchecked context. For example, 5000000000m - 0 becomes 705032704.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				int nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = Int16
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			// The long difference is narrowed to short, keeping the low 16 bits in an unchecked
			// context, e.g. 70000m - 0 becomes 4464.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = SByte
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			// The long difference is narrowed to sbyte, keeping the low 8 bits in an unchecked
			// context, e.g. 200m - 0 becomes -56.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = Byte
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			// The long difference is narrowed to byte. For example, 3.2m - 4 gives 3 - 4 = -1,
			// which becomes 255 in an unchecked context.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = Char
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			// The long difference is kept as a 16-bit code unit, e.g. 65.7m - 0 becomes 65 - 0,
			// which is 'A'.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = Double
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			// The fraction is lost before the implicit widening to double, so 7.9m - 2 stores 5.0,
			// not 5.9.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] - col2[i];
				}
			}
		}

		// column type = Single
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			// The long difference is converted implicitly to float, which rounds values beyond
			// 2^24, e.g. 16777217 is stored as 16777216f.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] - col2[i];
				}
			}
		}

		// column type = Decimal
		// operands type = Decimal,Int64
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			// Even with a decimal result, the left operand is truncated first, so 7.9m - 2 stores
			// 5m.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				long nullValue2 = b2 ? _columns[1].NullValue.longValue : default;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)((long)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((long)col1[i] - col2[i]);
				}
			}
		}

		// column type = Int64
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			// The decimal operand is truncated to int, which throws OverflowException outside int
			// range. The subtraction runs in int and is widened to long only afterwards.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				long nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Because widening happens after the int subtraction, int.MaxValue - (-1)
					// wraps to int.MinValue before being stored, in an unchecked context.
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] - col2[i];
				}
			}
		}

		// column type = Int32
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			// Truncation is toward zero on both signs, e.g. -2.5m - 3 becomes -2 - 3 = -5.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				int nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] - col2[i];
				}
			}
		}

		// column type = Int16
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			// The int difference is narrowed to short, keeping the low 16 bits, e.g. 40000m - 0
			// becomes -25536.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)((int)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((int)col1[i] - col2[i]);
				}
			}
		}

		// column type = SByte
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			// The int difference is narrowed to sbyte, e.g. 130m - 0 becomes -126.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)((int)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((int)col1[i] - col2[i]);
				}
			}
		}

		// column type = Byte
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			// The int difference is narrowed to byte, keeping the low 8 bits, e.g. 256m - 0
			// becomes 0.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)((int)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((int)col1[i] - col2[i]);
				}
			}
		}

		// column type = Char
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			// The int difference is stored as a char code unit, e.g. 97.99m - 0 becomes 97, which
			// is 'a'.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)((int)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((int)col1[i] - col2[i]);
				}
			}
		}

		// column type = Double
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			// Every int difference is represented exactly in double; only the decimal fraction is
			// lost, at the truncation step.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] - col2[i];
				}
			}
		}

		// column type = Single
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			// The int difference is converted implicitly to float, which rounds magnitudes above
			// 2^24, e.g. 16777217 becomes 16777216f.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] - col2[i];
				}
			}
		}

		// column type = Decimal
		// operands type = Decimal,Int32
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			// The decimal result is built from the truncated integer difference, so 10.5m - 4
			// stores 6m.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				int nullValue2 = b2 ? _columns[1].NullValue.intValue : default;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)((int)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((int)col1[i] - col2[i]);
				}
			}
		}

		// column type = Int64
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			// The decimal operand is truncated to short, which throws OverflowException outside
			// -32768..32767. C# promotes short - short to int, so the difference itself cannot
			// wrap, e.g. 32767m - (-32768) gives 65535.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				long nullValueRes = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)col1[i] - col2[i];
				}
			}
		}

		// column type = Int32
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			// Same promotion as the Int64 overload: the int difference of two shorts always fits,
			// so it is stored unchanged.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				int nullValueRes = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)col1[i] - col2[i];
				}
			}
		}

		// column type = Int16
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			// The int difference is narrowed back to short, so 32767m - (-1) = 32768 becomes
			// -32768, and 65535 becomes -1.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)((short)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((short)col1[i] - col2[i]);
				}
			}
		}

		// column type = SByte
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			// The int difference is narrowed to sbyte, keeping the low 8 bits, e.g. 100m - (-50) =
			// 150 becomes -106.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)((short)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((short)col1[i] - col2[i]);
				}
			}
		}

		// column type = Byte
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			// The int difference is narrowed to byte, e.g. 5.9m - 10 becomes 5 - 10 = -5, which is
			// stored as 251.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)((short)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((short)col1[i] - col2[i]);
				}
			}
		}

		// column type = Char
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				char nullValueRes = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)((short)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((short)col1[i] - col2[i]);
				}
			}
		}

		// column type = Double
		// operands type = Decimal,Int16
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			// The int difference of the two shorts is widened exactly to double; only the decimal
			// fraction is dropped, e.g. -3.7m - 1 stores -4.0.
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal nullValue1 = b1 ? _columns[0].NullValue.decimalValue : default;
				short nullValue2 = b2 ? _columns[1].NullValue.shortValue : default;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b1 && nullValue1 == col1[i]) || (b2 && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)col1[i] - col2[i];
				}
			}
		}
	}
}
