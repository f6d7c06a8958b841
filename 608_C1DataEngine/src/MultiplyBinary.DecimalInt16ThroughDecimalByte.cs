namespace C1.DataEngine
{
	/// <summary>
	/// Each Op overload multiplies col1[i] by col2[i] for every i below count and writes the
	/// product to res[i]. Except for short or sbyte into decimal, the decimal operand is converted
	/// to the second column's type before multiplying, so its fraction is lost first. All three
	/// arrays must hold at least count elements, and a count of zero or less writes nothing.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
	{
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			// _allowNull selects the loop that checks sentinels. The other loop multiplies every
			// element as it stands, sentinels included.
			if (this._allowNull)
			{
				// The flags and sentinels are read once per call, so a change to the columns while
				// the loop runs is not seen.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// When a column allows no nulls its sentinel stays zero but is never compared,
				// because the AllowNull flag short-circuits the test. A genuine zero is therefore
				// multiplied normally.
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				int num = 0;
				// _cancelled is tested before each element. Once it is set, res from that index on
				// keeps whatever it held before the call.
				while (num < count && !this._cancelled)
				{
					// The sentinel test runs before the conversion, so a null-marker decimal
					// outside the short range never reaches the cast that would throw.
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = floatValue;
					}
					else
					{
						// The decimal is truncated toward zero to short and throws
						// OverflowException outside -32768..32767. The two shorts multiply as int,
						// so 2.7m times 3 gives 2 * 3 = 6, stored as 6f.
						res[num] = (float)((short)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			// Without null handling, a sentinel value in either column is multiplied like any
			// other number.
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((short)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						res[num] = col1[num] * col2[num];
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = longValue;
					}
					else
					{
						// The sbyte conversion truncates toward zero and throws outside -128..127.
						// The product is int, and -128 * -128 = 16384 fits before widening to
						// long.
						res[num] = (long)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = intValue;
					}
					else
					{
						res[num] = (int)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = shortValue;
					}
					else
					{
						// Products of two sbytes lie between -16256 and 16384, so narrowing to
						// short always keeps the value.
						res[num] = (short)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = sbyteValue;
					}
					else
					{
						// Narrowing to sbyte keeps only the low 8 bits unless compiled as checked:
						// 100 * 2 = 200 is stored as -56.
						res[num] = (sbyte)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						// Narrowing to byte keeps the low 8 bits unless compiled as checked: -3 *
						// 2 = -6 is stored as 250.
						res[num] = (byte)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = this._resultColumn.NullValue.charValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = charValue;
					}
					else
					{
						res[num] = (char)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						// Every sbyte product is a small int, so the double result is exact: 3.9m
						// times -2 gives 3 * -2 = -6.0.
						res[num] = (double)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (double)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = floatValue;
					}
					else
					{
						res[num] = (float)((sbyte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((sbyte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						res[num] = col1[num] * col2[num];
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = longValue;
					}
					else
					{
						// The byte conversion throws OverflowException for negative decimals and
						// for values above 255. The largest product is 255 * 255 = 65025, well
						// inside int.
						res[num] = (long)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)((byte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = intValue;
					}
					else
					{
						// Byte products range from 0 to 65025, so the int result always holds the
						// exact value.
						res[num] = (int)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)((byte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = shortValue;
					}
					else
					{
						// Narrowing to short keeps the low 16 bits unless compiled as checked: 255
						// * 255 = 65025 is stored as -511.
						res[num] = (short)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)((byte)col1[i] * col2[i]);
			}
		}

		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = sbyteValue;
					}
					else
					{
						// Narrowing to sbyte keeps the low 8 bits unless compiled as checked: 16 *
						// 8 = 128 is stored as -128.
						res[num] = (sbyte)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)((byte)col1[i] * col2[i]);
			}
		}

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						// Narrowing to byte keeps the low 8 bits unless compiled as checked: 20 *
						// 13 = 260 is stored as 4.
						res[num] = (byte)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)((byte)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				char charValue = this._resultColumn.NullValue.charValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = charValue;
					}
					else
					{
						// Byte products never exceed 65025, so they always fit in char's 0..65535
						// range.
						res[num] = (char)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)((byte)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						// The int product converts exactly: 1.99m times 200 gives 1 * 200 = 200.0.
						res[num] = (double)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (double)((byte)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = floatValue;
					}
					else
					{
						res[num] = (float)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((byte)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						// Example: 9.5m times 3 gives 9 * 3 = 27m.
						res[num] = (decimal)((byte)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)((byte)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				// The char sentinel defaults to '\0' but is only compared when the column allows
				// nulls.
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				long longValue = this._resultColumn.NullValue.longValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = longValue;
					}
					else
					{
						// The char conversion throws OverflowException for negative decimals and
						// for values above 65535. The two chars multiply as int before widening to
						// long, so 65535 * 65535 = 4294836225 does not fit. Unless compiled as
						// checked, it is stored as -131071.
						res[num] = (long)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				int intValue = this._resultColumn.NullValue.intValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = intValue;
					}
					else
					{
						// The char operands multiply as int, so 300 * 300 = 90000 is exact here.
						// Larger pairs can exceed int, as in the long overload.
						res[num] = (int)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				short shortValue = this._resultColumn.NullValue.shortValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = shortValue;
					}
					else
					{
						// Narrowing to short keeps the low 16 bits unless compiled as checked: 300
						// * 300 = 90000 is stored as 24464.
						res[num] = (short)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = sbyteValue;
					}
					else
					{
						// Narrowing to sbyte keeps the low 8 bits unless compiled as checked: 16 *
						// 16 = 256 is stored as 0.
						res[num] = (sbyte)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						// Narrowing to byte keeps the low 8 bits unless compiled as checked: 20 *
						// 13 = 260 is stored as 4.
						res[num] = (byte)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				char charValue = this._resultColumn.NullValue.charValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = charValue;
					}
					else
					{
						// The int product narrows back to char, keeping the low 16 bits unless
						// compiled as checked: 300 * 300 = 90000 is stored as (char)24464.
						res[num] = (char)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = doubleValue;
					}
					else
					{
						// The product is formed as int before it becomes double, so the int range
						// limits it just as in the long overload.
						res[num] = (double)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (double)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				float floatValue = this._resultColumn.NullValue.floatValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = floatValue;
					}
					else
					{
						// As in the double overload, the product is an int before conversion.
						// Float then rounds any value beyond 2^24 to the nearest representable
						// float.
						res[num] = (float)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = decimalValue;
					}
					else
					{
						// Example: 65.9m times 'A' (65) gives 65 * 65 = 4225m.
						res[num] = (decimal)((char)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)((char)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				// The double sentinel is matched with ==, so only an element exactly equal to it
				// is treated as null.
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				long longValue = this._resultColumn.NullValue.longValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = longValue;
					}
					else
					{
						// Here the decimal converts to double instead of to an integer type, and
						// the fraction survives until the final conversion. That conversion drops
						// it toward zero: 2.5m * 1.5 = 3.75 is stored as 3.
						res[num] = (long)((double)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (long)((double)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				int intValue = this._resultColumn.NullValue.intValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = intValue;
					}
					else
					{
						// Truncation is toward zero on both signs: -2.5m * 1.5 = -3.75 is stored
						// as -3.
						res[num] = (int)((double)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (int)((double)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = shortValue;
					}
					else
					{
						// The double product narrows straight to short. 100.5m * 2.0 = 201.0 is
						// stored as 201.
						res[num] = (short)((double)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)((double)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = sbyteValue;
					}
					else
					{
						// Truncation toward zero: -2.5m * 1.5 = -3.75 is stored as -3. The
						// decimal-to-double step can itself round values with more than about 15
						// significant digits.
						res[num] = (sbyte)((double)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)((double)col1[i] * col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal nullValue1 = allowNull ? this._columns[0].NullValue.decimalValue : default(decimal);
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				int num = 0;
				while (num < count && !this._cancelled)
				{
					if ((allowNull && nullValue1 == col1[num]) || (allowNull2 && nullValue2 == col2[num]))
					{
						res[num] = byteValue;
					}
					else
					{
						// The fraction of the double product is dropped: 12.5m * 2.2 = 27.5 is
						// stored as 27.
						res[num] = (byte)((double)col1[num] * col2[num]);
					}
					num++;
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)((double)col1[i] * col2[i]);
			}
		}
#endif
	}
}
