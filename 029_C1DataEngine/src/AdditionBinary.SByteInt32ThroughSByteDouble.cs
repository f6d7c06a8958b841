/*
 * Adds two input columns element by element into a result column. Each Op overload handles one
 * combination of element types: a signed-byte first operand paired with an int, short,
 * signed-byte, byte, char or double second operand, writing into a long, int, short, signed-byte,
 * byte, char, double, float or decimal array. Every overload walks indices 0 to count−1 and writes
 * only res, so slots from count onward keep their previous contents. When the inherited _allowNull
 * flag is set, each input column's NullValue sentinel marks missing entries, and any row where
 * either operand matches gets the result column's sentinel instead of a sum. Otherwise a plain
 * loop adds without any checks. The overload the compiler picks from the caller's array types
 * decides how the sum is widened, cast or truncated.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Signed byte plus int into double. C# promotes the sbyte to int, so the addition happens
		/// in int arithmetic and the int sum is then converted implicitly to double. Double
		/// represents every int exactly. Example: -5 + 100 = 95, stored as 95.0.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
		{
			// The null-aware path is chosen once per call instead of per element. When _allowNull
			// is false, sentinel values in the inputs are added as ordinary numbers and no result
			// sentinel is written.
			if (this._allowNull)
			{
				// Each input column is checked on its own. A row is treated as null only through a
				// column whose AllowNull is true, so a nullable column paired with a non-nullable
				// one still works.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// The 0 fallback only fills the local variable. Because the test below uses &&, a
				// column whose AllowNull is false never has its values compared against this
				// placeholder, so a genuine 0 in such a column is still summed.
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				int nullValue2 = (allowNull2 ? this._columns[1].NullValue.intValue : 0);
				// The result sentinel is read once before the loop, so the per-row work is just
				// two comparisons and one store.
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					// A null on either side makes the whole row null. Example with input sentinels
					// -128 and int.MinValue: the row (-128, 7) yields the result sentinel, while
					// (5, 7) yields 12.0. The || short-circuits, so col2 is not inspected once
					// col1 already matched.
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The sum is formed as int first, then widened to double on assignment.
						res[i] = col1[i] + col2[i];
					}
				}
				// Returning here is required. Without it, the unchecked loop below would run
				// afterward and overwrite every sentinel just written with a plain sum.
				return;
			}
			// Fast path with no sentinel handling: each res[j] is simply the promoted sum of the
			// two inputs at j.
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] + col2[j];
			}
		}

		/// <summary>
		/// Signed byte plus int into float. The int sum converts implicitly to float, which holds
		/// integers exactly only up to 2^24 in magnitude. Example: 1 + 16777216 = 16777217 is
		/// stored as 16777216f.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				int nullValue2 = (allowNull2 ? this._columns[1].NullValue.intValue : 0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The int sum rounds to the nearest float, so large sums can land on a
						// neighbouring representable value.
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
		/// Signed byte plus int into decimal. The int sum converts to decimal without loss.
		/// Example: -3 + 1000 = 997 becomes 997m. The result sentinel is the decimalValue member of
		/// the result column's NullValue.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				int nullValue2 = (allowNull2 ? this._columns[1].NullValue.intValue : 0);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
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
		/// Signed byte plus short into long. Both operands promote to int, and their sum lies
		/// between -32896 and 32894, so it fits an int and widens to long exactly. Example: -128 +
		/// (-32768) = -32896.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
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
		/// Signed byte plus short into int, with no cast needed. The int sum is stored as is,
		/// within the range -32896 to 32894.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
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
		/// Signed byte plus short into short. The int sum is cast back to short, which can exceed
		/// short's range only at the extremes. Example: -128 + (-32768) = -32896, which in an
		/// unchecked context keeps the low 16 bits and becomes 32640.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The explicit cast is needed because sbyte + short yields int in C#, and
						// int does not convert implicitly to short.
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
		/// Signed byte plus short into signed byte. The int sum is cast to sbyte, so only small
		/// sums survive intact. Example: 100 + 300 = 400, which in an unchecked context keeps the
		/// low byte 0x90 and becomes -112.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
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
		/// Signed byte plus short into byte. The cast keeps the low 8 bits in an unchecked context.
		/// Example: 10 + 250 = 260 becomes 4, and -1 + 0 = -1 becomes 255.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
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

		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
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
		/// Signed byte plus short into double. The int sum converts exactly. Example: 7 + (-300) =
		/// -293.0.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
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
		/// Signed byte plus short into float. Every possible sum, from -32896 to 32894, is below
		/// 2^24 in magnitude, so the float holds it exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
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
		/// Signed byte plus short into decimal. The conversion from int is exact. Null rows take
		/// the result column's decimal sentinel.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				short nullValue2 = (allowNull2 ? this._columns[1].NullValue.shortValue : (short)0);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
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
		/// Two signed bytes into long. Each operand promotes to int, and the sum ranges from -256
		/// to 254. Example: -100 + (-100) = -200L.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				// Both sentinels are sbyte here, and each one is tested only against its own
				// column, so col1 and col2 may use different sentinel values.
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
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
		/// Two signed bytes into int. The sum is stored directly. Example: 127 + 127 = 254.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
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
		/// Two signed bytes into short. The cast cannot change the value, because the sum's range
		/// of -256 to 254 fits in short.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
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
		/// Two signed bytes into signed byte. The sum is formed in int and then cut to 8 bits.
		/// Example: 100 + 100 = 200 becomes -56 in an unchecked context, and 50 + 20 = 70 is
		/// unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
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
		/// Two signed bytes into byte. Negative sums wrap in an unchecked context. Example: -10 + 5
		/// = -5 becomes 251.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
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

		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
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
		/// Two signed bytes into double. Exact conversion of the int sum. Example: -3 + 4 = 1.0.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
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
		/// Two signed bytes into float. Every sum from -256 to 254 is representable exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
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
		/// Two signed bytes into decimal. Exact conversion. The row is null if either column's
		/// sentinel matches.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				sbyte nullValue2 = (allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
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
		/// Signed byte plus byte into long. The byte promotes to int without sign, so the sum
		/// ranges from -128 to 382. Example: -128 + 255 = 127L.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				// The byte sentinel is compared as an unsigned value. For example, a sentinel of
				// 255 matches a stored 255, and no sign extension is involved.
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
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
		/// Signed byte plus byte into int. The sum is stored directly, in the range -128 to 382.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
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
		/// Signed byte plus byte into short. The cast is value-preserving, because -128 to 382 fits
		/// in short.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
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
		/// Signed byte plus byte into signed byte. Example: 127 + 1 = 128 becomes -128 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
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
		/// Signed byte plus byte into byte. The cast keeps the low 8 bits in an unchecked context.
		/// Example: -1 + 0 = -1 becomes 255, and 100 + 200 = 300 becomes 44.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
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
		/// Signed byte plus byte into char. Example: 1 + 65 = 66 gives 'B'.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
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
		/// Signed byte plus byte into double. Exact conversion of the int sum. Example: -128 + 255
		/// = 127.0.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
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
		/// Signed byte plus byte into float. Every sum from -128 to 382 is exact in float.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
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
		/// Signed byte plus byte into decimal. Exact conversion, with the decimal sentinel written
		/// for null rows.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				byte nullValue2 = (allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0);
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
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
		/// Signed byte plus char into long. The char promotes to its code as an int from 0 to
		/// 65535, so the sum ranges from -128 to 65662. Example: 1 + 'A' (65) = 66L.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				// The char column's placeholder is '\0'. As with the other placeholders, it is
				// never compared unless that column allows nulls.
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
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
		/// Signed byte plus char into int. The code-unit arithmetic is stored as is. Example: -32 +
		/// 'a' (97) = 65.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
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

		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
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
		/// Signed byte plus char into signed byte. Only the low 8 bits remain in an unchecked
		/// context. Example: 100 + 'A' (65) = 165 becomes -91.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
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

		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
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
		/// Signed byte plus char into char. This shifts a code unit by a signed offset. Example:
		/// -32 + 'a' (97) = 65 gives 'A'. Sums outside 0 to 65535 wrap in an unchecked context.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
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
		/// Signed byte plus char into double. Exact conversion of the int sum, from -128 to 65662.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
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
		/// Signed byte plus char into float. Every sum up to 65662 is well below 2^24 in magnitude,
		/// so no rounding occurs.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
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
		/// Signed byte plus char into decimal. Exact conversion, with the decimal sentinel written
		/// for null rows.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				char nullValue2 = (allowNull2 ? this._columns[1].NullValue.charValue : '\0');
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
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
		/// Signed byte plus double into long. Here the sbyte promotes to double, and the double sum
		/// is cast to long, which truncates toward zero. Example: 3 + 2.7 = 5.7 becomes 5, and -3 +
		/// (-2.7) = -5.7 becomes -5.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				// The double sentinel is matched with exact == equality, so a stored value must
				// equal it precisely. Because 0.0 == -0.0, a sentinel of 0.0 also matches -0.0.
				double nullValue2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The parentheses make the cast apply to the double sum, not to col1
						// alone. Casting before adding would give the same truncated result here
						// only by coincidence.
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
		/// Signed byte plus double into int. The double sum truncates toward zero. Example: 10 +
		/// 0.9 = 10.9 becomes 10, and -1 + 0.5 = -0.5 becomes 0.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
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
		/// Signed byte plus double into short. Truncation toward zero, as in the int and long
		/// overloads. Example: -5 + (-0.99) = -5.99 becomes -5. Rows matching either sentinel
		/// receive the result column's short sentinel.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue1 = (allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0);
				double nullValue2 = (allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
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
	}
}
