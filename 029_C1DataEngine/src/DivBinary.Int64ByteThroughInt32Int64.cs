/*
 * Divides one typed column array by another, row by row, into a result array of a third type, for
 * combinations whose left operand is a long or an int. Every Op overload has the same shape. When
 * the operation's _allowNull flag is off, it simply divides the first count rows. When it is on,
 * it first reads each input column's AllowNull flag and NullValue sentinel and the result column's
 * NullValue once. It then writes the result sentinel for any row whose left or right value equals
 * its column's sentinel, and the quotient otherwise. Integral and decimal divisors lead to long
 * division; float and double divisors lead to floating division, and then a cast to the result
 * type.
 */
namespace C1.DataEngine
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands are integers, so col1[i] / (long)col2[i] is a long division that truncates
		/// toward zero before the quotient is widened to float. For example, 7 and 2 give 3, stored
		/// as 3f rather than 3.5f. A zero byte divisor throws DivideByZeroException unless the row
		/// is first turned into the null sentinel.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			// The null-aware branch runs only when the operation as a whole allows nulls.
			// Otherwise no row is compared with any sentinel, so a value that happens to equal a
			// sentinel is divided like any other.
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// When a column does not allow nulls, its sentinel falls back to zero. That zero
				// is never consulted, because the row test checks the column's flag first and
				// short-circuits.
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				byte b = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				// The result sentinel is read once outside the loop, so every null row in this
				// call receives the same value.
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					// A row is null if either operand equals its column's sentinel, and the ||
					// skips the right-hand test after a left-hand match. Because this test runs
					// before the division, a zero divisor that is the right column's sentinel
					// yields the null value instead of an exception.
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// Converting the long quotient to float keeps 24 bits of mantissa, so
						// quotients above 16,777,216 may be stored rounded.
						res[i] = col1[i] / (long)col2[i];
					}
				}
				// Returning here keeps the plain loop below from overwriting the rows just
				// written.
				return;
			}
			// Every one of the first count rows is divided. A count of zero or less writes
			// nothing, and arrays shorter than count throw IndexOutOfRangeException.
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// This is the same integer division as the float variant, followed by an implicit widening
		/// to decimal, which is exact for every long. For example, -7 and 2 give -3, stored as -3m.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				byte b = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				// The decimal sentinel for the result column is fetched the same way as the other
				// result types, from its own typed slot of NullValue.
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)b == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// A char divisor takes part as its UTF-16 code unit number, so 130 divided by 'A' (65)
		/// gives 2. The result keeps the full long quotient with no narrowing.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				// The '\0' fallback only fills the variable. As in the other overloads, it is
				// compared only when allowNull2 is true.
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Both chars are widened to int for the comparison, which matches code units
					// exactly.
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// The long quotient is narrowed with (int). In an unchecked context this keeps the low 32
		/// bits, so a quotient of 4,294,967,297 is stored as 1; in a checked context it throws
		/// OverflowException.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (int)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The (short) cast keeps the low 16 bits when unchecked. For example, 70,000 divided by
		/// 'A' is 1,076, which fits, while a quotient of 70,000 would be stored as 4,464.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (short)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The (sbyte) cast keeps the low 8 bits as a signed value when unchecked, so a quotient of
		/// 200 becomes -56.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (sbyte)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The (byte) cast keeps the low 8 bits when unchecked. A quotient of 300 is stored as 44,
		/// and a quotient of -1 as 255.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (byte)(col1[i2] / (long)col2[i2]);
			}
		}

		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (char)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The division is still long by long, so the fraction is lost before the widening to
		/// double. For example, 131 divided by 'A' (65) gives 2, stored as 2.0.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// As in the double variant the quotient is an integer. Converting it to float rounds
		/// values beyond 16,777,216 to the nearest representable float.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// The integer quotient converts to decimal exactly, but its fraction was already dropped
		/// by the long division.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && (int)c == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// With a double divisor, col1[i] is converted to double and the division is floating
		/// point. So 7 / 2.0 is 3.5, which the (long) cast truncates toward zero to 3, and -7 / 2.0
		/// gives -3. A zero divisor does not throw: it gives Infinity or NaN, and casting those to
		/// long yields an unspecified value when unchecked.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				// The double sentinel is matched with IEEE equality, under which 0.0 and -0.0 are
				// equal.
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Longs beyond 2^53 are rounded when converted to double, before the
						// division takes place.
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (long)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The (int) cast truncates the double quotient toward zero, so 10 / 4.0 is 2.5, stored as
		/// 2. When unchecked, quotients outside the int range, Infinity and NaN give an unspecified
		/// value rather than wrapping.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (int)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, -9 / 2.0 is -4.5, stored as -4. Unlike the integer overloads, results
		/// outside -32,768 to 32,767 do not wrap; they are unspecified when unchecked.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (short)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The sbyte result holds -128 to 127. For example, 255 / 2.0 is 127.5, stored as 127.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (sbyte)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// Truncation toward zero happens before the range applies, so -0.5 becomes 0 and is stored
		/// as 0. By contrast, -1.5 becomes -1, which lies outside the byte range.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (byte)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The truncated quotient becomes a UTF-16 code unit, so 130 / 2.0 is 65.0 and is stored as
		/// 'A'.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (char)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// No cast is needed, and the stored value is the IEEE quotient itself. A zero divisor
		/// therefore stores Infinity, -Infinity, or NaN for 0 / 0.0, instead of throwing.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / col2[i2];
			}
		}

		/// <summary>
		/// The double quotient is rounded to the nearest float, so a result such as 1 / 3.0 keeps
		/// only about seven significant digits once stored.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (float)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException for NaN, Infinity, or magnitudes
		/// beyond the decimal range. A zero divisor that is not a sentinel therefore ends the call
		/// partway, with the earlier rows already written.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				double num2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (decimal)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// Here col1[i] is converted to float before dividing, so a long above 16,777,216 may
		/// round; 16,777,217 becomes 16,777,216 before the division. The (long) cast then truncates
		/// the float quotient toward zero.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				// The float sentinel is compared with ==, so a stored float must equal it exactly
				// to count as null.
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (long)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, 5 / 2f is 2.5f, which the (int) cast stores as 2. A zero divisor gives
		/// Infinity or NaN, whose int conversion is unspecified when unchecked.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (int)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, -5 / 2f is -2.5f, stored as -2; quotients outside the short range are
		/// unspecified when unchecked.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (short)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, 300 / 2f is 150f, which lies outside -128 to 127, so the stored sbyte is
		/// unspecified when unchecked; 250 / 2f gives 125.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (sbyte)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, 510 / 2f is 255f, stored as 255, the largest value that fits in a byte.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (byte)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, 195 / 3f is 65f, stored as 'A'.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (char)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The quotient is computed as a float, so the double it is widened to carries only about
		/// seven significant digits of precision.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (double)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// A zero divisor gives Infinity or NaN in float arithmetic, and that value is stored
		/// without an exception.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (float)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The float quotient converts to decimal. NaN, Infinity and values beyond the decimal
		/// range throw OverflowException.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				float num2 = allowNull2 ? this._columns[1].NullValue.floatValue : 0f;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (decimal)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The decimal divisor is first cast to long, which drops its fraction toward zero, and the
		/// division is then integral. So 7 / 2.9m uses 2 and gives 3, and any divisor strictly
		/// between -1 and 1 becomes 0 and throws DivideByZeroException. Divisors outside the long
		/// range throw OverflowException at the cast.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Decimal == compares numeric value regardless of scale, so a stored 1.50m
					// matches a sentinel of 1.5m.
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// The integral quotient is narrowed with (int), keeping the low 32 bits when unchecked.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (int)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// For example, 9 / 2.5m uses divisor 2 and gives 4, stored as 4. Larger quotients keep
		/// their low 16 bits when unchecked.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (short)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The divisor is truncated first, so 9 / 1.9m divides by 1 and gives 9.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (sbyte)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// For example, a quotient of 256 keeps its low 8 bits when unchecked and is stored as 0.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (byte)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// For example, 195 / 3.7m divides by 3 and gives 65, stored as 'A'.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (char)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The quotient is integral before widening, so 9 / 2.5m uses divisor 2 and stores 4.0.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// As with the double result, 9 / 2.5m stores 4f. The conversion to float rounds quotients
		/// beyond 16,777,216.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] / (long)col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / (long)col2[i2];
			}
		}

		/// <summary>
		/// Even with a decimal result, the divisor is truncated to long and the division is
		/// integral. The explicit (decimal) only widens the long quotient, so 9 / 2.5m is stored as
		/// 4m.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				long num = allowNull ? this._columns[0].NullValue.longValue : 0L;
				decimal decimalValue = allowNull2 ? this._columns[1].NullValue.decimalValue : new decimal(0);
				decimal decimalValue2 = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && decimalValue == col2[i]))
					{
						res[i] = decimalValue2;
					}
					else
					{
						res[i] = (decimal)(col1[i] / (long)col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (decimal)(col1[i2] / (long)col2[i2]);
			}
		}

		/// <summary>
		/// The left operand is now an int, widened to long for the division. As a result,
		/// int.MinValue / -1 produces 2,147,483,648 without overflow. A zero long divisor throws
		/// DivideByZeroException unless the row is null first.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// The left sentinel is read from the int slot of NullValue to match the int
				// column, and it is compared with each int row directly.
				int num = allowNull ? this._columns[0].NullValue.intValue : 0;
				long longValue = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				long longValue2 = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && longValue == col2[i]))
					{
						res[i] = longValue2;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = col1[i2] / col2[i2];
			}
		}

		/// <summary>
		/// The (int) cast narrows the long quotient. Since every nonzero integral divisor has a
		/// magnitude of at least 1, the only quotient outside the int range is 2,147,483,648, from
		/// int.MinValue / -1, which wraps to -2,147,483,648 when unchecked.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				int num = allowNull ? this._columns[0].NullValue.intValue : 0;
				long longValue = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && longValue == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (int)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// The quotient never exceeds col1[i] in magnitude, but it can still exceed the short
		/// range. For example, 100,000 / 1 becomes -31,072 when unchecked.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				int num = allowNull ? this._columns[0].NullValue.intValue : 0;
				long longValue = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && longValue == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (short)(col1[i2] / col2[i2]);
			}
		}

		/// <summary>
		/// For example, 1,000 / 3 is 333, which the (sbyte) cast stores as 77 (333 - 256) when
		/// unchecked.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				int num = allowNull ? this._columns[0].NullValue.intValue : 0;
				long longValue = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && num == col1[i]) || (allowNull2 && longValue == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i2 = 0; i2 < count; i2++)
			{
				res[i2] = (sbyte)(col1[i2] / col2[i2]);
			}
		}
	}
}
