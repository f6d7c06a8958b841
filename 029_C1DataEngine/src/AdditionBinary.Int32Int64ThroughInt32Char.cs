/*
 * Adds two columns row by row, with an int left operand and a long, int, short, sbyte, byte or
 * char right operand, into a result array of long, int, short, sbyte, byte, char, double, float or
 * decimal. Each Op overload has the same shape. When the inherited _allowNull flag is set, it
 * reads each operand column's AllowNull flag and null sentinel, plus the result column's sentinel,
 * once before the loop. It then writes the result sentinel for any row where an operand matches
 * its own sentinel, and the converted sum otherwise. When _allowNull is clear, a plain loop adds
 * every row. The caller must pick the overload whose array types match the columns, because each
 * overload reads the NullValue member of the matching type.
 */
using System;


namespace C1.DataEngine
{
	/// <summary>
	/// Overrides BinaryOperation.Op for specific type triples. _columns[0] describes col1,
	/// _columns[1] describes col2 and _resultColumn describes res; only the NullValue members and
	/// AllowNull flags are read from them. Each overload writes indexes 0 through count-1 of res
	/// and leaves later entries untouched.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Int plus long into char. The sum is computed as long, then the char cast keeps its low
		/// 16 bits in an unchecked context. For example, 65 + 1L gives 66, which is 'B', and 70000
		/// + 5L gives 70005, which becomes 4469.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			// When this flag is false, the else branch runs and no sentinel is tested, so an
			// operand equal to its column's null sentinel is added like any ordinary number.
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				// The 0 placeholder for a column that disallows null is never compared with
				// anything, because the && below stops at the false AllowNull flag. This caching
				// also means the NullValue accessors are read once per call, not once per row.
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				long num2 = allowNull3 ? this._columns[1].NullValue.longValue : 0L;
				// The result sentinel is taken from the result column whatever that column's own
				// AllowNull says, and it is written as is, with no conversion.
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					// A null in either operand makes the row null. For example, if col1's sentinel
					// were -1 and col1[i] is -1, res[i] gets charValue whatever col2[i] holds.
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				// A count of zero or less writes nothing. A count larger than any of the three
				// array lengths throws IndexOutOfRangeException partway through, leaving the
				// earlier rows already written.
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus long into double. The addition happens in long and only the long result is
		/// converted. A sum beyond 2^53 in magnitude rounds to the nearest double, so
		/// 9007199254740993 is stored as 9007199254740992.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				long num2 = allowNull3 ? this._columns[1].NullValue.longValue : 0L;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (double)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus long into float. The long sum is rounded to float's 24-bit significand, so a
		/// sum of 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				long num2 = allowNull3 ? this._columns[1].NullValue.longValue : 0L;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus long into decimal. The long sum is converted after the addition, and decimal
		/// can hold any long value exactly, so the conversion itself never rounds.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				long num2 = allowNull3 ? this._columns[1].NullValue.longValue : 0L;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus int into long. Only col1[i] is cast, but that promotes col2[i] too, so the
		/// addition runs in long. For example, 2147483647 + 1 gives 2147483648 instead of wrapping.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus int into int. There is no widening here, so in an unchecked context 2147483647
		/// + 1 wraps to -2147483648.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus int into short. The int sum is cut to its low 16 bits, so 30000 + 10000 = 40000
		/// is stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus int into sbyte. Only the low 8 bits of the sum survive as a signed value: 100 +
		/// 100 = 200 becomes -56.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus int into byte. The low 8 bits are kept as an unsigned value: 250 + 10 = 260
		/// becomes 4, and -1 + 0 becomes 255.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] + col2[j]);
				}
			}
		}

		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Both ints convert to double exactly, and their sum lies within double's 2^53 exact
		/// range.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = doubleValue;
					}
					else
					{
						// Casting col1[i] alone makes the addition double, so 2147483647 + 1
						// yields 2147483648.0 rather than a negative int.
						res[i] = (double)col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (double)col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus int into float. The int sum is formed first and then rounded to float, so
		/// 16777216 + 1 = 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus int into decimal. Converting col1[i] before the + turns the addition into
		/// decimal addition, so 2147483647 + 1 yields 2147483648.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				int num2 = allowNull3 ? this._columns[1].NullValue.intValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus short into long. col2[i] is promoted to int and the addition runs in int; the
		/// cast to long applies to that int result.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				// The short sentinel and col2[i] are both promoted to int for the equality test,
				// so the match is on the exact short value.
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into int. The short operand widens to int with its sign kept, so 10 +
		/// (short)-3 gives 7.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus short into short. The int sum is cut to 16 bits, so 40000 + (short)1 = 40001 is
		/// stored as -25535.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into sbyte. Only the low 8 bits remain: 127 + (short)1 = 128 becomes
		/// -128.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into byte. The sum keeps its low 8 bits unsigned: 255 + (short)1 = 256
		/// becomes 0.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into char. A negative short lowers the sum before the cast, so 100 +
		/// (short)-35 = 65 gives 'A'.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into double. The int sum is converted after the addition; every int value
		/// has an exact double, so the conversion adds no rounding.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (double)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into float. The int sum is rounded to float precision, so 16777217 is
		/// stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus short into decimal. The int sum is computed first and then converted, which is
		/// exact for every int.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				short num2 = allowNull3 ? this._columns[1].NullValue.shortValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && num2 == col2[i]);
					if (flag)
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into long. The sbyte operand, -128 to 127, widens to int with its sign,
		/// and the int sum is then widened to long.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				// The sbyte sentinel is compared with col2[i] by value, and both are promoted to
				// int for the test.
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into int. Sign extension keeps negative operands negative, so 10 +
		/// (sbyte)-128 gives -118.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into short. The sum is cut to 16 bits, so 32767 + (sbyte)1 = 32768
		/// becomes -32768.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into sbyte. Even two in-range operands can exceed sbyte: 127 + (sbyte)127
		/// = 254 is stored as -2.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into byte. The low 8 bits are read unsigned, so -1 + (sbyte)0 is stored
		/// as 255.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] + col2[j]);
				}
			}
		}

		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into double. The int sum converts exactly to double.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (double)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into float. The int sum rounds to float once it exceeds 2^24 in
		/// magnitude.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus sbyte into decimal. The int sum is converted exactly.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				sbyte b = allowNull3 ? this._columns[1].NullValue.sbyteValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus byte into long. The byte operand is unsigned, 0 to 255, so it can only raise
		/// the int sum before that sum is widened to long.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				// The byte sentinel is matched against col2[i] after both are promoted to int.
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus byte into int. For example, 1000 + (byte)255 gives 1255.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus byte into short. The sum is truncated to 16 bits, so 32700 + (byte)100 = 32800
		/// becomes -32736.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus byte into sbyte. A byte above 127 already overflows sbyte on its own: 0 +
		/// (byte)200 becomes -56.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus byte into byte. Two byte-range values can still exceed 255: 200 + (byte)100 =
		/// 300 is stored as 44.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus byte into char. The sum becomes a UTF-16 code unit, so 0 + (byte)97 gives 'a'.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(col1[j] + col2[j]);
				}
			}
		}

		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = doubleValue;
					}
					else
					{
						// No cast appears here; the int sum is converted implicitly to double, and
						// that conversion is exact.
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus byte into float. The int sum is implicitly converted to float, which rounds
		/// above 2^24, so 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		/// <summary>
		/// Int plus byte into decimal. The int sum is converted exactly.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				byte b = allowNull3 ? this._columns[1].NullValue.byteValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && b == col2[i]);
					if (flag)
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus char into long. The char operand promotes to int as an unsigned value, 0 to
		/// 65535, and the int sum is then widened to long.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				// Convert.ToChar(0) yields '\0', which acts only as a placeholder; it is never
				// compared when col2's column disallows null.
				char c = allowNull3 ? this._columns[1].NullValue.charValue : Convert.ToChar(0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && c == col2[i]);
					if (flag)
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus char into int. The char code is added as a number, so 1 + 'A' gives 66.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				char c = allowNull3 ? this._columns[1].NullValue.charValue : Convert.ToChar(0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && c == col2[i]);
					if (flag)
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] + col2[j];
				}
			}
		}

		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				char c = allowNull3 ? this._columns[1].NullValue.charValue : Convert.ToChar(0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && c == col2[i]);
					if (flag)
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] + col2[j]);
				}
			}
		}

		/// <summary>
		/// Int plus char into sbyte. The low 8 bits are kept signed, so 0 + 'A' gives 65 while 100
		/// + 'A' = 165 becomes -91.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
		{
			bool allowNull = this._allowNull;
			if (allowNull)
			{
				bool allowNull2 = this._columns[0].AllowNull;
				bool allowNull3 = this._columns[1].AllowNull;
				int num = allowNull2 ? this._columns[0].NullValue.intValue : 0;
				char c = allowNull3 ? this._columns[1].NullValue.charValue : Convert.ToChar(0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					bool flag = (allowNull2 && num == col1[i]) || (allowNull3 && c == col2[i]);
					if (flag)
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] + col2[j]);
				}
			}
		}

	}
}
