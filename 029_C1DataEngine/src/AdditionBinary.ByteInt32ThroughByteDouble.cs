/*
 * Adds a byte column element by element to a second column of int, short, sbyte, byte, char or
 * double values, and writes each sum into a result array of another numeric or char type. Each Op
 * overload handles one mix of input and result array types, and the caller picks it by the arrays
 * it passes. Every overload reads only the first count elements. When the operation's _allowNull
 * flag is set, a sum is replaced by the result column's null sentinel wherever either input holds
 * its own column's null sentinel. The sentinels come from base._columns[0], base._columns[1] and
 * base._resultColumn.
 */
namespace C1.DataEngine
{
	[global::System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Byte plus int into decimal. col1 and col2 must each hold at least count elements, and so
		/// must res. If count is zero or negative, both loops are skipped and res is left
		/// untouched.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			// The null-aware path runs only when the operation allows nulls. Otherwise the cheaper
			// loop below runs with no sentinel checks at all.
			if (this._allowNull)
			{
				// AllowNull and NullValue are read once, before the loop, so each element costs
				// only two comparisons and not repeated property lookups.
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				// The 0 used when a column disallows nulls is never compared: the allowNull1 test
				// short-circuits first, so a real 0 in the data is never mistaken for null.
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = allowNull2 ? base._columns[1].NullValue.intValue : 0;
				// Every null row gets the same sentinel value, taken from the result column.
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					// A null in either operand makes the whole sum null. For example, if column
					// 0's sentinel is 0 and col1[i] is 0, res[i] gets the result sentinel whatever
					// col2[i] holds.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The byte is promoted to int, the two values are added as int, and the
						// sum is then widened to decimal. For example, 200 + 1000 = 1200 gives
						// 1200m.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
				// This return is required. Without it, the plain loop below would run too and
				// overwrite the null sentinels with raw sums.
				return;
			}
			// Every element is added without any null test. A stored sentinel value is therefore
			// summed like ordinary data.
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into long.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				// This is the result column's sentinel for long, written wherever either input is
				// null.
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Casting the short to ulong sign-extends it, and the unsigned addition
						// then wraps back to the signed sum. For example, 10 + (ulong)(-5) wraps
						// to 5, and the cast to long gives 5.
						res[i] = (long)((ulong)col1[i] + (ulong)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((ulong)col1[j] + (ulong)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into int.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Both operands are widened to long before adding. The sum ranges from
						// -32768 to 33022, so the cast back to int never changes the value.
						res[i] = (int)((long)col1[i] + (long)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((long)col1[j] + (long)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into short. The sum can exceed the short range.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The addition is done in int, and the cast keeps only the low 16 bits.
						// For example, 255 + 32767 = 33022, which becomes -32514 when not in a
						// checked context.
						res[i] = (short)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into sbyte. Most sums fall outside the sbyte range.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// The cast keeps the low 8 bits of the int sum. For example, 100 + 50 =
						// 150 becomes -106 (150 - 256).
						res[i] = (sbyte)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into byte.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// The cast keeps the low 8 bits. For example, 200 + 100 = 300 becomes 44,
						// and 10 + (-20) = -10 becomes 246.
						res[i] = (byte)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into char.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The int sum is cast to char, keeping its low 16 bits. For example, 10 +
						// (-20) = -10 becomes char code 65526.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus short into double.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// Each operand is converted to double before adding. Every byte and short
						// value is exactly representable, so the sum is exact.
						res[i] = (double)col1[i] + (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] + (double)col2[j];
			}
		}

		/// <summary>
		/// Byte plus short into float.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The float sum is exact here, because every possible result (-32768 to
						// 33022) lies well within the 2^24 range of integers that float holds
						// exactly.
						res[i] = (float)col1[i] + (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] + (float)col2[j];
			}
		}

		/// <summary>
		/// Byte plus short into decimal.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = allowNull2 ? base._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The sum is computed in int and cannot overflow there, so the decimal
						// holds the exact value. For example, 3 + (-8) gives -5m.
						res[i] = (decimal)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus sbyte into long.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				// The sbyte sentinel is compared after both values are promoted to int. A negative
				// sentinel such as -128 therefore matches only the stored value -128.
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// byte + sbyte is evaluated as int and widened implicitly to long, so no
						// cast is needed. For example, 5 + (-7) = -2.
						res[i] = col1[i] + col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}

		/// <summary>
		/// Byte plus sbyte into int. The sum always lies between -128 and 382.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// No cast is needed, because byte + sbyte already produces an int.
						res[i] = col1[i] + col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}

		/// <summary>
		/// Byte plus sbyte into short.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The sum range (-128 to 382) fits in short, so this cast never alters the
						// value.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus sbyte into sbyte.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Reinterpreting col2 as a byte leaves the low 8 bits of the sum
						// unchanged. For example, 10 + (byte)(-3) = 10 + 253 = 263, and the cast
						// to sbyte gives 7, which equals 10 - 3.
						res[i] = (sbyte)((int)col1[i] + (int)((byte)col2[i]));
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] + (int)((byte)col2[j]));
			}
		}

		/// <summary>
		/// Byte plus sbyte into byte.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// The sum wraps to 8 bits. For example, 10 + (byte)(-3) = 263 becomes 7,
						// and 255 + 127 = 382 becomes 126.
						res[i] = (byte)((int)col1[i] + (int)((byte)col2[i]));
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] + (int)((byte)col2[j]));
			}
		}

		/// <summary>
		/// Byte plus sbyte into char.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// A negative int sum wraps to a high char code. For example, 0 + (-1) = -1
						// becomes 65535.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus sbyte into double.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// Both values are exactly representable as double, so the result is the
						// exact sum.
						res[i] = (double)col1[i] + (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] + (double)col2[j];
			}
		}

		/// <summary>
		/// Byte plus sbyte into float.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// Every sum from -128 to 382 is exact in float.
						res[i] = (float)col1[i] + (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] + (float)col2[j];
			}
		}

		/// <summary>
		/// Byte plus sbyte into decimal.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = allowNull2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The int sum is exact, and the decimal conversion preserves it. For
						// example, 255 + (-128) gives 127m.
						res[i] = (decimal)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into long.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				// Both inputs are bytes, so each sentinel check is a plain byte equality.
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Both operands are non-negative, so the ulong addition cannot wrap. The
						// largest sum is 255 + 255 = 510.
						res[i] = (long)((ulong)col1[i] + (ulong)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((ulong)col1[j] + (ulong)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into int.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// The sum lies between 0 and 510, so the cast to int is exact.
						res[i] = (int)((long)col1[i] + (long)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((long)col1[j] + (long)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into short.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The largest possible sum, 510, fits in short.
						res[i] = (short)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into sbyte.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Sums above 127 wrap. For example, 100 + 100 = 200 becomes -56.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into byte.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// The sum wraps modulo 256. For example, 200 + 100 = 300 becomes 44, and
						// 128 + 128 becomes 0.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into char.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// Every sum from 0 to 510 fits in char unchanged. For example, 65 + 1
						// gives char code 66.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus byte into double.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The result is an exact double sum.
						res[i] = (double)col1[i] + (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] + (double)col2[j];
			}
		}

		/// <summary>
		/// Byte plus byte into float.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// Every sum up to 510 is exact in float.
						res[i] = (float)col1[i] + (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] + (float)col2[j];
			}
		}

		/// <summary>
		/// Byte plus byte into decimal.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				byte nullValue2 = allowNull2 ? base._columns[1].NullValue.byteValue : (byte)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The int sum is converted to decimal without loss.
						res[i] = (decimal)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into long.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				// A column that disallows nulls defaults to '\0'. This is never compared, because
				// the allowNull2 test short-circuits first.
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Both operands are unsigned, so the ulong sum never wraps. The largest is
						// 255 + 65535 = 65790.
						res[i] = (long)((ulong)col1[i] + (ulong)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((ulong)col1[j] + (ulong)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into int.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Sums from 0 to 65790 fit in int exactly.
						res[i] = (int)((long)col1[i] + (long)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((long)col1[j] + (long)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into short.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The int sum keeps its low 16 bits. For example, 0 + 40000 becomes
						// -25536, and 255 + 65535 = 65790 becomes 254.
						res[i] = (short)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into sbyte.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// The sum keeps its low 8 bits. For example, 1 + 200 = 201 becomes -55.
						res[i] = (sbyte)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into byte.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// The sum wraps modulo 256. For example, 255 + 1 = 256 becomes 0.
						res[i] = (byte)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into char.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The sum wraps modulo 65536. For example, 1 + 65535 = 65536 becomes char
						// code 0.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus char into double.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The result is an exact double sum of two unsigned values.
						res[i] = (double)col1[i] + (double)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (double)col1[j] + (double)col2[j];
			}
		}

		/// <summary>
		/// Byte plus char into float.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				float floatValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The largest sum, 65790, is far below 2^24, so every float result is
						// exact.
						res[i] = (float)col1[i] + (float)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (float)col1[j] + (float)col2[j];
			}
		}

		/// <summary>
		/// Byte plus char into decimal.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				char nullValue2 = allowNull2 ? base._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The int sum is converted to decimal without loss.
						res[i] = (decimal)((int)col1[i] + (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)((int)col1[j] + (int)col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into long.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				// The sentinel check on col2 is an exact double equality. A stored value that
				// differs from the sentinel in any bit is treated as ordinary data.
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The byte is promoted to double, and the double sum is truncated toward
						// zero. For example, 3 + 2.7 = 5.7 gives 5, and 3 + (-3.5) = -0.5 gives 0.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into int.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// The double sum is truncated toward zero. For example, 10 + 0.99 = 10.99
						// gives 10.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into short.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// Truncation applies after the addition, not to each operand. For example,
						// 1 + (-0.5) = 0.5 gives 0.
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into sbyte.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// The double sum is truncated toward zero. For example, 20 + 1.8 = 21.8
						// gives 21.
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into byte.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// The fraction is dropped after adding. For example, 200 + 50.9 = 250.9
						// gives 250.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)(col1[j] + col2[j]);
			}
		}

		/// <summary>
		/// Byte plus double into char. It is the last overload in this set.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull1 = base._columns[0].AllowNull;
				bool allowNull2 = base._columns[1].AllowNull;
				byte nullValue1 = allowNull1 ? base._columns[0].NullValue.byteValue : (byte)0;
				double nullValue2 = allowNull2 ? base._columns[1].NullValue.doubleValue : 0.0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// The double sum is truncated through ushort and then reinterpreted as
						// char. For example, 65 + 0.9 = 65.9 gives ushort 65, so the result is
						// char code 65.
						res[i] = (char)((ushort)(col1[i] + col2[i]));
					}
				}
				return;
			}
			// The plain path uses the same ushort step as the null-aware path, so both paths
			// produce identical codes for non-null rows.
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)((ushort)(col1[j] + col2[j]));
			}
		}
	}
}
