/*
 * Multiplies a float column element by element with a column of short, sbyte, byte, char or double
 * values, and writes each product into a result column of an integer, char, float, double or
 * decimal type, with one overload for each type combination shown. Every overload follows the same
 * path. When _checkNulls is set, it reads the null sentinels of both operands and of the result
 * once, then writes the result sentinel for any row where an operand that allows nulls holds its
 * sentinel, and writes the product otherwise. When _checkNulls is clear, it multiplies every row
 * directly. Both loops cover indices 0 to count-1 and test the shared _cancelled flag before each
 * row, so a cancellation leaves the later result entries untouched.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Holds the float-by-other multiplication overloads of Op. The state they use (_checkNulls,
	/// _operands, _result, _cancelled) is only read here, never written.
	/// </summary>
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Float result. Each short converts to float exactly, because every 16-bit value fits in
		/// float's 24-bit significand, so the only rounding is in the product itself. For example,
		/// 1.5f and 3 give 4.5f.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
			// _checkNulls picks between the sentinel-aware loop and a plain loop. When it is
			// clear, no row counts as null, and a sentinel value in either input is multiplied
			// like any other number.
			if (_checkNulls)
			{
				// The AllowNull flags are read once before the loop. An operand that disallows
				// nulls never has its sentinel compared, because the && in the row test
				// short-circuits.
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				// When the first operand disallows nulls, the 0f stored here is never read, so a
				// real zero in col1 is still multiplied and never treated as null.
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				short int16Value = ((!allowNull2) ? ((short)0) : _operands[1].NullValue.Int16Value);
				// This is the sentinel written for a null row. It is read once, so the whole pass
				// writes the same value even if the result's NullValue changes during the loop.
				float floatValue2 = _result.NullValue.FloatValue;
				// _cancelled is checked before each row. Once it is set, rows from that index on
				// keep whatever res already held.
				for (int num = 0; num < count && !_cancelled; num++)
				{
					// A row is null if either operand matches its own sentinel. For example, if
					// the short sentinel were -1 and col2 held -1, the row would get the result
					// sentinel whatever col1 holds.
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && int16Value == col2[num]))
					{
						res[num] = floatValue2;
					}
					else
					{
						res[num] = col1[num] * (float)col2[num];
					}
				}
			}
			else
			{
				// Unchecked path. Every row gets the product, and no sentinel is tested.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * (float)col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal result. The product is formed in float and only then converted, so it carries
		/// float precision. The conversion throws OverflowException when the product is NaN,
		/// infinite or beyond decimal's range.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				short int16Value = ((!allowNull2) ? ((short)0) : _operands[1].NullValue.Int16Value);
				// Null rows skip the multiplication and the conversion entirely, so a sentinel
				// value never reaches the decimal cast.
				decimal decimalValue = _result.NullValue.DecimalValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && int16Value == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						// There is no explicit (float) cast here, but C# still promotes the short
						// to float, so this is the same float multiplication as in the
						// float-result overload.
						res[num] = (decimal)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// An exception from the conversion leaves the method at that row, and later
					// rows stay unwritten, just as after a cancellation.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Long result from sbyte. Values from -128 to 127 convert exactly to float, and the float
		/// product is truncated toward zero. For example, 2.75f * -3 = -8.25f gives -8.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				// The sbyte sentinel is compared as an sbyte against col2. When the second operand
				// disallows nulls, the 0 assigned here is never read.
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				long int64Value = _result.NullValue.Int64Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = int64Value;
					}
					else
					{
						// The float-to-long cast drops the fraction, and this code does no range
						// test before it.
						res[num] = (long)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Int result. The product is the same truncated float product as in the long overload,
		/// narrowed to 32 bits.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				int int32Value = _result.NullValue.Int32Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					// Each test uses the operand's own type: the float sentinel is compared
					// exactly with col1, and the sbyte sentinel with col2.
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = int32Value;
					}
					else
					{
						// Truncation goes toward zero. For example, 0.5f * 5 = 2.5f becomes 2, and
						// -0.5f * 5 = -2.5f becomes -2.
						res[num] = (int)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Short result. The float product is truncated to 16 bits. For example, 100.5f * 100 =
		/// 10050f fits, while 400f * 100 = 40000f is above short.MaxValue (32767).
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				short int16Value = _result.NullValue.Int16Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = int16Value;
					}
					else
					{
						res[num] = (short)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sbyte result. The column holds only -128 to 127, so only small products keep their
		/// value. For example, 12.5f * 10 = 125f gives 125.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				// sByteValue2 is the result sentinel. sByteValue holds the second operand's
				// sentinel, so the two must not be swapped.
				sbyte sByteValue2 = _result.NullValue.SByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = sByteValue2;
					}
					else
					{
						// The fraction is dropped before narrowing. For example, 1.9f * -10 = -19f
						// gives -19.
						res[num] = (sbyte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte result from a signed operand. A negative product such as 2f * -1 = -2f lies below
		/// byte's range of 0 to 255, and only the cast decides what is stored.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				// This is the result sentinel for the byte column, written unchanged to null rows.
				byte byteValue = _result.NullValue.ByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						res[num] = (byte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Char result. The truncated product becomes a UTF-16 code unit. For example, 32.5f * 2 =
		/// 65f yields 'A'.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				// The char sentinel is written as-is to null rows; it is not computed from the
				// operands.
				char charValue = _result.NullValue.CharValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = charValue;
					}
					else
					{
						res[num] = (char)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Double result. The sbyte is promoted to float and multiplied as a float expression, then
		/// widened to double. The stored value is therefore a float-typed product, not one computed
		/// from double operands.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				double doubleValue = _result.NullValue.DoubleValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						// No cast is written because float converts implicitly to double.
						res[num] = col1[num] * col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Float result from sbyte. Every sbyte converts exactly to float, so as with shorts the
		/// only rounding is in the product.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				// floatValue2 is the result sentinel, while floatValue is the first operand's.
				float floatValue2 = _result.NullValue.FloatValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = floatValue2;
					}
					else
					{
						res[num] = col1[num] * (float)col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * (float)col2[i];
				}
			}
		}

		/// <summary>
		/// The float product is converted to decimal after the multiplication. For example, 0.25f *
		/// -4 = -1f becomes -1m.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				sbyte sByteValue = ((!allowNull2) ? ((sbyte)0) : _operands[1].NullValue.SByteValue);
				decimal decimalValue = _result.NullValue.DecimalValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && sByteValue == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						// NaN or infinity in col1 makes this conversion throw, which ends the pass
						// at that row.
						res[num] = (decimal)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte values from 0 to 255 convert exactly to float, so the only rounding before
		/// truncation is in the product. For example, 1.25f * 200 = 250f gives 250.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				// The byte sentinel is compared as a byte. When nulls are disallowed, the 0 here
				// is guarded by allowNull2 and never read.
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				long int64Value = _result.NullValue.Int64Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = int64Value;
					}
					else
					{
						res[num] = (long)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Int result from byte. Above 2^24 = 16777216, adjacent floats are at least 2 apart. For
		/// example, 1e7f * 3 = 3e7 lies in that span, so the int can only receive an even number.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				int int32Value = _result.NullValue.Int32Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = int32Value;
					}
					else
					{
						// The truncated float product lands in res, so large products keep float's
						// coarse spacing.
						res[num] = (int)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Short result from byte. For example, 300f * 200 = 60000f already exceeds short's 32767
		/// limit, and no range test precedes the cast.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				short int16Value = _result.NullValue.Int16Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = int16Value;
					}
					else
					{
						res[num] = (short)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sbyte result from byte. For example, 0.5f * 255 = 127.5f truncates to 127, the top of
		/// sbyte's range.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				// Here sByteValue is the result sentinel. In the sbyte-operand overloads the same
				// name held col2's sentinel.
				sbyte sByteValue = _result.NullValue.SByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = sByteValue;
					}
					else
					{
						res[num] = (sbyte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// The second operand and the result are both byte columns but have separate sentinels:
		/// byteValue is col2's and byteValue2 is the result's.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				// Null rows receive byteValue2 even when it equals a value a real product could
				// produce.
				byte byteValue2 = _result.NullValue.ByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = byteValue2;
					}
					else
					{
						res[num] = (byte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Char result from byte. For example, 0.5f * 194 = 97f gives 'a'.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				char charValue = _result.NullValue.CharValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = charValue;
					}
					else
					{
						res[num] = (char)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Double result from byte. The multiplication is a float expression, widened to double on
		/// assignment.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				double doubleValue = _result.NullValue.DoubleValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						res[num] = col1[num] * col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Float result from byte. For example, 0.1f * 10 rounds to the nearest float of the
		/// product.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				float floatValue2 = _result.NullValue.FloatValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = floatValue2;
					}
					else
					{
						res[num] = col1[num] * (float)col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * (float)col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal result from byte. The float product is converted, so a NaN or infinite col1
		/// value makes the cast throw.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				byte byteValue = ((!allowNull2) ? ((byte)0) : _operands[1].NullValue.ByteValue);
				decimal decimalValue = _result.NullValue.DecimalValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && byteValue == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						res[num] = (decimal)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Char operand. Its code-unit value from 0 to 65535 is multiplied, not any digit it
		/// displays. For example, 2f * '0' uses 48 and gives 96.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				// When nulls are disallowed, the '\0' only fills the local and is never compared.
				// Otherwise the sentinel is the char taken from the operand's NullValue.
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				long int64Value = _result.NullValue.Int64Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = int64Value;
					}
					else
					{
						res[num] = (long)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Int result from char. Every char converts exactly to float, and the product is truncated
		/// toward zero.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				int int32Value = _result.NullValue.Int32Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = int32Value;
					}
					else
					{
						res[num] = (int)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Short result from char. Char values above 32767 already exceed short's range, even when
		/// col1 is 1f.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				short int16Value = _result.NullValue.Int16Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = int16Value;
					}
					else
					{
						res[num] = (short)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sbyte result from char. For example, 0.25f * 'd' (100) = 25f gives 25.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				sbyte sByteValue = _result.NullValue.SByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = sByteValue;
					}
					else
					{
						res[num] = (sbyte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte result from char. For example, 0.5f * 'z' (122) = 61f gives 61.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				byte byteValue = _result.NullValue.ByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						res[num] = (byte)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Char result from char. For example, 0.5f * 'B' (66) = 33f gives '!'.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				// charValue is col2's sentinel and charValue2 the result's, so both comparisons
				// and writes depend on keeping them apart.
				char charValue2 = _result.NullValue.CharValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = charValue2;
					}
					else
					{
						res[num] = (char)(col1[num] * (float)col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * (float)col2[i]);
				}
			}
		}

		/// <summary>
		/// Double result from char. The char becomes a float, the multiplication is a float
		/// expression, and the result is widened on assignment.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				double doubleValue = _result.NullValue.DoubleValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						res[num] = col1[num] * col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Float result from char. Every char converts exactly to float because 65535 is below
		/// 2^24.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				float floatValue2 = _result.NullValue.FloatValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = floatValue2;
					}
					else
					{
						res[num] = col1[num] * (float)col2[num];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * (float)col2[i];
				}
			}
		}

		/// <summary>
		/// Decimal result from char. The float product is converted after the multiplication, so it
		/// has float precision.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				char charValue = ((!allowNull2) ? '\0' : _operands[1].NullValue.CharValue);
				decimal decimalValue = _result.NullValue.DecimalValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && charValue == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						res[num] = (decimal)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Double operand. Here col1 is widened to double and the product is computed in double.
		/// For example, 0.1f * 10.0 gives about 1.0000000149, because 0.1f is slightly above 0.1,
		/// and the cast to long yields 1.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				// The double sentinel is compared exactly with col2. When nulls are disallowed,
				// the 0.0 is never read.
				double doubleValue = ((!allowNull2) ? 0.0 : _operands[1].NullValue.DoubleValue);
				long int64Value = _result.NullValue.Int64Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					// The col1 test stays a float comparison; only col2's test is done in double.
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && doubleValue == col2[num]))
					{
						res[num] = int64Value;
					}
					else
					{
						res[num] = (long)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Int result from double. For example, 2.5f * 3.5 = 8.75 gives 8, and 2.5f * -3.5 gives
		/// -8.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				double doubleValue = ((!allowNull2) ? 0.0 : _operands[1].NullValue.DoubleValue);
				int int32Value = _result.NullValue.Int32Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && doubleValue == col2[num]))
					{
						res[num] = int32Value;
					}
					else
					{
						res[num] = (int)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Short result from double. The double product is truncated toward zero before narrowing
		/// to 16 bits.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				double doubleValue = ((!allowNull2) ? 0.0 : _operands[1].NullValue.DoubleValue);
				short int16Value = _result.NullValue.Int16Value;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && doubleValue == col2[num]))
					{
						res[num] = int16Value;
					}
					else
					{
						res[num] = (short)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Sbyte result from double. For example, 0.5f * 300.0 = 150.0 exceeds sbyte's maximum of
		/// 127, and no range test precedes the cast.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_checkNulls)
			{
				bool allowNull = _operands[0].AllowNull;
				bool allowNull2 = _operands[1].AllowNull;
				float floatValue = ((!allowNull) ? 0f : _operands[0].NullValue.FloatValue);
				double doubleValue = ((!allowNull2) ? 0.0 : _operands[1].NullValue.DoubleValue);
				sbyte sByteValue = _result.NullValue.SByteValue;
				for (int num = 0; num < count && !_cancelled; num++)
				{
					if ((allowNull && floatValue == col1[num]) || (allowNull2 && doubleValue == col2[num]))
					{
						res[num] = sByteValue;
					}
					else
					{
						res[num] = (sbyte)(col1[num] * col2[num]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
	}
}
