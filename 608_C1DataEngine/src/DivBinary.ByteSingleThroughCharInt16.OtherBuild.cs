/*
 * Divides two input columns element by element and writes each quotient into a result column, with
 * one override for each pairing of operand types (byte with float or decimal, char with long, int
 * or short) and result type. Every override reads the same shared state. filterArith picks between
 * a null-aware loop and a plain loop, and abortArith is tested before each row. _inEntities[0] and
 * _inEntities[1] give the operands' null settings, and _outEntity gives the result's null value.
 * Each quotient is computed in the type that C# promotion gives the operands and only then cast to
 * the result type, so integer operands divide with truncation before any widening to double, float
 * or decimal.
 */
namespace C1.DataEngine
{
	//
	// This is the operation of the division "/" (binary).
	//
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Divides in float arithmetic: the byte is promoted to float, and only the float quotient
		/// is widened to double. So 1 / 3f stores 0.3333333432674408 rather than one third at
		/// double precision. A zero divisor gives infinity, or NaN for 0 / 0f, instead of throwing.
		/// </summary>
		internal override void Combine(byte[] col1, float[] col2, double[] res, int count)
		{
			// With filtering on, a row whose operand equals that column's null value gets the
			// result column's null value and is never divided. With filtering off, every row is
			// divided, sentinel values included.
			if (filterArith)
			{
				// AllowNull decides whether a column's null value is compared at all. When it is
				// false, the zero placeholder assigned below is never tested, because the && in
				// the row check short-circuits.
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				float valBC2 = (usedBC2) ? _inEntities[1].NullValue.SingleValue : 0f;
				// The sentinels are read once before the loop, so each row costs only the
				// comparisons and the division.
				double valBCR = _outEntity.NullValue.DoubleValue;
				int i = 0;
				// abortArith is checked before every row, so setting it mid-pass stops the loop at
				// index i. From that index onward, res keeps whatever it already held.
				while (i < count && !abortArith)
				{
					// Matching is by value, so a real data value equal to the sentinel is also
					// treated as null. A NaN float sentinel never matches, because NaN is unequal
					// to itself. If the divisor's null value is 0f, zero divisors become null
					// results here instead of infinity.
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				// Plain path: no sentinel is compared, so every row is divided, including rows
				// that hold a column's null value.
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Uses the same float division as the double variant, stored without widening. The (float)
		/// cast changes nothing because byte / float is already float.
		/// </summary>
		internal override void Combine(byte[] col1, float[] col2, float[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				float valBC2 = (usedBC2) ? _inEntities[1].NullValue.SingleValue : 0f;
				float valBCR = _outEntity.NullValue.SingleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (float)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The float quotient is converted to decimal, and that conversion throws OverflowException
		/// when the quotient is infinity, NaN or beyond decimal's range. So 5 / 0f gives infinity,
		/// the cast throws, and the pass stops with an exception unless the null check caught that
		/// row first.
		/// </summary>
		internal override void Combine(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				float valBC2 = (usedBC2) ? _inEntities[1].NullValue.SingleValue : 0f;
				decimal valBCR = _outEntity.NullValue.DecimalValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						// Converting float to decimal keeps at most seven significant digits, so 1
						// / 3f stores about 0.3333333m.
						res[i] = (decimal)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The decimal divisor is first converted to byte, which drops any fraction toward zero and
		/// throws OverflowException when its integral part lies outside 0 to 255. The division is
		/// then integer byte by byte, which also truncates. Example: 7 / 2.9m becomes 7 / 2 = 3. A
		/// divisor below 1, such as 0.5m, becomes 0 and throws DivideByZeroException.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				long valBCR = _outEntity.NullValue.Int64Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					// The null check compares the untruncated decimal. So a sentinel of 0m does
					// not catch 0.5m, even though that divisor truncates to zero in the division.
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / (byte)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / (byte)col2[i];
				}
			}
		}

		/// <summary>
		/// Uses the same truncated byte division; the int quotient, at most 255, is stored
		/// directly.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				int valBCR = _outEntity.NullValue.Int32Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / (byte)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / (byte)col2[i];
				}
			}
		}

		/// <summary>
		/// A quotient of two bytes never exceeds 255, so the short cast keeps every value
		/// unchanged.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				short valBCR = _outEntity.NullValue.Int16Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (short)(col1[i] / (byte)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (short)(col1[i] / (byte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients above 127 don't fit sbyte. For example, 200 / 1m gives 200, which an unchecked
		/// cast stores as -56.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				sbyte valBCR = _outEntity.NullValue.SByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / (byte)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (sbyte)(col1[i] / (byte)col2[i]);
				}
			}
		}

		/// <summary>
		/// A quotient of two bytes lies in 0 to 255, so the cast back to byte loses nothing.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				byte valBCR = _outEntity.NullValue.ByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (byte)(col1[i] / (byte)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (byte)(col1[i] / (byte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer quotient is stored as the UTF-16 code unit with that number, so 130 / 2m
		/// stores 'A'.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				char valBCR = _outEntity.NullValue.CharValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (char)(col1[i] / (byte)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (char)(col1[i] / (byte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is an integer before it is widened, so 7 / 2.9m stores 3.0 rather than
		/// about 2.41.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				double valBCR = _outEntity.NullValue.DoubleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / (byte)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / (byte)col2[i];
				}
			}
		}

		/// <summary>
		/// The int quotient converts implicitly to float and, being at most 255, is represented
		/// exactly.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				float valBCR = _outEntity.NullValue.SingleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / (byte)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / (byte)col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal cast applies to the already-truncated int quotient, so 7 / 2.9m yields 3m.
		/// The divisor's fraction never reaches the division.
		/// </summary>
		internal override void Combine(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				byte valBC1 = (usedBC1) ? _inEntities[0].NullValue.ByteValue : (byte)0;
				decimal valBC2 = (usedBC2) ? _inEntities[1].NullValue.DecimalValue : decimal.Zero;
				decimal valBCR = _outEntity.NullValue.DecimalValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (decimal)(col1[i] / (byte)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (decimal)(col1[i] / (byte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The char is promoted to its code-unit value and divided as long, and the quotient
		/// truncates toward zero. Example: 'd' (100) / 7L = 14, and 100 / -7L = -14. A zero divisor
		/// throws DivideByZeroException unless the null check diverts that row first.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, long[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				// When AllowNull is set and the divisor's null value is 0, zero divisors take the
				// null-result branch, so the filtered loop never divides by them.
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				long valBCR = _outEntity.NullValue.Int64Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Since the dividend is at most 65535, every quotient's magnitude is at most 65535, and
		/// the cast to int never changes the value.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, int[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				int valBCR = _outEntity.NullValue.Int32Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (int)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients above 32767 don't fit short. In an unchecked context the cast keeps the low 16
		/// bits, so 40000 / 1L stores -25536.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, short[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				short valBCR = _outEntity.NullValue.Int16Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Only quotients from -128 to 127 survive intact. 'd' (100) / -1L = -100 fits, while 300 /
		/// 1L stores 44 in an unchecked context.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				sbyte valBCR = _outEntity.NullValue.SByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Negative quotients and those above 255 wrap in an unchecked context: 100 / -1L = -100
		/// stores 156.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, byte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				byte valBCR = _outEntity.NullValue.ByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		internal override void Combine(char[] col1, long[] col2, char[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				char valBCR = _outEntity.NullValue.CharValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The division is still integer long division, and only the truncated quotient is
		/// converted. So 7 / 2L stores 3.0.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, double[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				double valBCR = _outEntity.NullValue.DoubleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The long quotient converts implicitly to float. Its magnitude is at most 65535, well
		/// inside the range where float holds integers exactly.
		/// </summary>
		internal override void Combine(char[] col1, long[] col2, float[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				float valBCR = _outEntity.NullValue.SingleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Uses the same long division. The truncated quotient converts to decimal exactly, since
		/// decimal holds every long value.
		/// </summary>
		internal override void ApplyCharLongDecimal(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				long valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int64Value : 0L;
				decimal valBCR = _outEntity.NullValue.DecimalValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// char and int both promote to int, so the division is done in int. Because a char is
		/// never negative, the dividend can't be int.MinValue, so the only failing divisor is zero.
		/// The int quotient then widens to long.
		/// </summary>
		internal override void ApplyCharIntLong(char[] col1, int[] col2, long[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				long valBCR = _outEntity.NullValue.Int64Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The quotient is stored as is; 65535 / 2 = 32767 and 100 / -3 = -33.
		/// </summary>
		internal override void ApplyCharIntInt(char[] col1, int[] col2, int[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				int valBCR = _outEntity.NullValue.Int32Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Uses the same 16-bit truncation as the long-divisor version: in an unchecked context,
		/// 40000 / 1 stores -25536.
		/// </summary>
		internal override void ApplyCharIntShort(char[] col1, int[] col2, short[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				short valBCR = _outEntity.NullValue.Int16Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients outside -128 to 127 wrap in an unchecked context: 200 / 1 stores -56.
		/// </summary>
		internal override void ApplyCharIntSbyte(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				sbyte valBCR = _outEntity.NullValue.SByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Quotients outside 0 to 255 wrap in an unchecked context: 256 / 1 stores 0 and 100 / -1
		/// stores 156.
		/// </summary>
		internal override void ApplyCharIntByte(char[] col1, int[] col2, byte[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				byte valBCR = _outEntity.NullValue.ByteValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int quotient is stored as a code unit, so 'z' (122) / 2 = 61 stores '='.
		/// </summary>
		internal override void ApplyCharIntChar(char[] col1, int[] col2, char[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				char valBCR = _outEntity.NullValue.CharValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The int division truncates before widening, so 'c' (99) / 2 stores 49.0.
		/// </summary>
		internal override void ApplyCharIntDouble(char[] col1, int[] col2, double[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				double valBCR = _outEntity.NullValue.DoubleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The int quotient, at most 65535 in magnitude, converts implicitly to float without loss.
		/// </summary>
		internal override void ApplyCharIntFloat(char[] col1, int[] col2, float[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				float valBCR = _outEntity.NullValue.SingleValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The decimal holds the already-truncated quotient, so 'c' (99) / 2 stores 49m, not 49.5m.
		/// </summary>
		internal override void ApplyCharIntDecimal(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				int valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int32Value : 0;
				decimal valBCR = _outEntity.NullValue.DecimalValue;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// char and short both promote to int, so the division is done in int and the quotient
		/// widens to long. A zero divisor throws DivideByZeroException. In the filtered loop it is
		/// skipped only when AllowNull is set and the divisor's null value is 0.
		/// </summary>
		internal override void ApplyCharShortLong(char[] col1, short[] col2, long[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				short valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int16Value : (short)0;
				long valBCR = _outEntity.NullValue.Int64Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Uses int division of the promoted operands; 100 / (short)-3 stores -33.
		/// </summary>
		internal override void ApplyCharShortInt(char[] col1, short[] col2, int[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				short valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int16Value : (short)0;
				int valBCR = _outEntity.NullValue.Int32Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Negative short divisors give negative quotients that fit short, such as 100 / -3 = -33.
		/// A quotient above 32767 wraps in an unchecked context, so 40000 / 1 stores -25536.
		/// </summary>
		internal override void ApplyCharShortShort(char[] col1, short[] col2, short[] res, int count)
		{
			if (filterArith)
			{
				bool usedBC1 = _inEntities[0].AllowNull;
				bool usedBC2 = _inEntities[1].AllowNull;
				char valBC1 = (usedBC1) ? _inEntities[0].NullValue.CharValue : '\0';
				short valBC2 = (usedBC2) ? _inEntities[1].NullValue.Int16Value : (short)0;
				short valBCR = _outEntity.NullValue.Int16Value;
				int i = 0;
				while (i < count && !abortArith)
				{
					if ((usedBC1 && valBC1 == col1[i]) || (usedBC2 && valBC2 == col2[i]))
					{
						res[i] = valBCR;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int i = 0; i < count && !abortArith; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
	}
}
