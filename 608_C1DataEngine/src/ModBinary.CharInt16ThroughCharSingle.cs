/*
 * Computes row-by-row remainders of a char column divided by a short, sbyte, byte, char, double or
 * float column, and writes them into a result array of one of several numeric types. Every
 * overload follows the same pattern. When _allowNull is set, it reads the null sentinel of each
 * input column (_columns[0] for col1, _columns[1] for col2) and of _resultColumn once, then writes
 * the result sentinel for any row where a nullable input holds its sentinel, and the remainder
 * otherwise. When _allowNull is clear, it computes every row directly. Integral divisors yield an
 * int remainder, float and double divisors a floating one, and explicit casts narrow it to the
 * result type.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands are promoted to int, and the int remainder widens to decimal without loss.
		/// For example, col1 'A' (65) and col2 7 give 2, stored as 2m. Because the sign of a C#
		/// remainder follows the dividend and a char is never negative, results are never negative:
		/// 65 % -7 is also 2. A zero divisor in a non-null row throws DivideByZeroException,
		/// leaving rows before it already written.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			// The instance-wide flag chooses the checked loop or the plain loop; when it is clear,
			// the column sentinels are never read.
			if (_allowNull)
			{
				// col1 maps to _columns[0] and col2 to _columns[1], so callers must pass the
				// arrays in column order.
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				// When the column does not allow nulls, the default value is only a placeholder:
				// the short-circuit && in the row test stops before comparing against it.
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				short nullValueCol2 = col2AllowNull ? _columns[1].NullValue.shortValue : new short();
				// Every null row receives this one result-column sentinel, whatever operand caused
				// it.
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				// The loop stops at count or as soon as _cancelled is seen set, so slots from the
				// stopping index onward keep their earlier contents; a count of zero or less
				// writes nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// If either nullable operand equals its sentinel, the remainder is not
					// evaluated at all, so a row whose divisor sentinel is 0 writes the null value
					// instead of throwing.
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				// With no sentinel checks, a row that happens to hold a sentinel value is treated
				// as an ordinary number.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder widens to long, so the value is kept exactly. For example, 100 %
		/// (sbyte)-30 is 10, and 100 % (sbyte)30 is also 10. A zero sbyte divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Here the int remainder needs no conversion. With an sbyte divisor its range is 0 to 127,
		/// since the largest magnitude, -128, leaves at most 127.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The narrowing cast to short never changes the value, because an sbyte divisor keeps the
		/// remainder between 0 and 127. For example, 300 % -128 is 44.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The cast to sbyte keeps every possible result, since the remainder by an sbyte cannot
		/// exceed 127. For example, 'z' (122) % 5 is 2.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is never negative and at most 127, so the cast to byte stores it
		/// unchanged. For example, 1000 % -7 is 6.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The result is written back as a character code: 200 % 60 is 20, stored as char 20.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder converts exactly to double. Null rows take the result column's double
		/// sentinel rather than a NaN produced here.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder converts to float exactly, since every value from 0 to 127 is
		/// representable.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same arithmetic as the short-divisor decimal overload, but the remainder is bounded by
		/// 127 because the divisor is an sbyte.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				sbyte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.sbyteValue : new sbyte();
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// A byte divisor ranges from 0 to 255, so the int remainder ranges from 0 to 254 before
		/// widening to long. For example, 1000 % 255 is 235. A divisor of 0 throws
		/// DivideByZeroException unless that row is null.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder from a byte divisor is stored as is. For example, 'A' (65) % 10 is 5.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Every remainder up to 254 fits in short, so the cast preserves it.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder can reach 254, and casting values above 127 to sbyte wraps when overflow
		/// checking is off. For example, 200 % 250 is 200, stored as -56.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Casting to byte keeps every remainder, since a byte divisor limits it to 254. For
		/// example, 513 % 256 cannot occur, but 513 % 255 is 3.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder fits in char unchanged; a remainder of 0, such as 255 % 255, stores the
		/// char with code 0.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder from a byte divisor widens to double exactly.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder widens to float exactly, since values up to 254 are representable.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The result equals the int remainder as a decimal, with no scale. For example, 'd' (100)
		/// % 7 gives 2m.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				byte nullValueCol2 = col2AllowNull ? _columns[1].NullValue.byteValue : new byte();
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Both chars promote to int, so the remainder ranges from 0 to 65534 and widens to long
		/// unchanged. A char divisor with code 0 throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder of two character codes is stored directly. For example, 'a' (97) % 'A'
		/// (65) is 32.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Remainders above 32767 wrap when cast to short with overflow checking off. For example,
		/// 40000 % 50000 is 40000, stored as -25536; smaller results such as 97 % 65 = 32 are
		/// unchanged.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The cast keeps only the low 8 bits, read as signed, when overflow checking is off. For
		/// example, 300 % 1000 is 300, stored as 44.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The cast keeps the low 8 bits of the remainder. For example, 1000 % 2000 is 1000, stored
		/// as 232, while remainders below 256 are kept exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder of two char codes is below the divisor, so the cast to char never changes
		/// it. For example, 'z' % 'a' is 122 % 97 = 25.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder, at most 65534, converts to double exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Every remainder up to 65534 is exactly representable in float, so widening loses
		/// nothing.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Same char-by-char remainder as the other overloads here, written as a decimal with no
		/// fractional part.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				char nullValueCol2 = col2AllowNull ? _columns[1].NullValue.charValue : new char();
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// With a double divisor, the char is promoted to double and the remainder is floating,
		/// taking the sign of the dividend. The cast to long then truncates toward zero. For
		/// example, 10 % 3.75 is 2.5, stored as 2. A zero divisor yields NaN instead of throwing.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The floating remainder is truncated toward zero by the int cast. For example, 65 % 6.5
		/// is 0 and 66 % 6.5 is 1.0, stored as 1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The floating remainder is below the divisor's magnitude and never exceeds the char
		/// operand, so it can still be as large as 65535 before the short cast.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The double remainder is truncated and narrowed to sbyte. For example, 100 % 30.5 is 8.5,
		/// stored as 8.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Truncation toward zero applies before narrowing to byte. For example, 9 % 2.5 is 1.5,
		/// stored as 1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The fractional part of the remainder is dropped when the result is stored as a character
		/// code. For example, 70 % 33.3 leaves 3.4 (up to double rounding), stored as char 3.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// This is the one path with no narrowing: the double remainder is stored as computed. By
		/// IEEE rules, a zero divisor gives NaN and an infinite divisor returns the dividend, so 65
		/// % infinity is 65.0.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The double remainder is rounded to the nearest float, so fractional results can lose
		/// precision in the stored value.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Converting double to decimal throws OverflowException for NaN, so a zero divisor in a
		/// non-null row raises that exception here rather than producing a value.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				double nullValueCol2 = col2AllowNull ? _columns[1].NullValue.doubleValue : new double();
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The char is promoted to float, which represents every code from 0 to 65535 exactly, and
		/// the float remainder is then truncated to long. For example, 10 % 3.75f is 2.5f, stored
		/// as 2.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated toward zero by the int cast. For example, 7 % 2.5f is
		/// 2.0f, stored as 2.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The float remainder is truncated and narrowed to short. For example, 50 % 7.5f is 5.0f,
		/// stored as 5.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte follows truncation of the float remainder. For example, 11 % 4.5f is
		/// 2.0f, stored as 2.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The fraction is dropped before the byte cast. For example, 9 % 2.5f is 1.5f, stored as
		/// 1.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The truncated float remainder becomes a character code. For example, 'A' (65) % 10.5f is
		/// 2.0f, stored as char 2.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is computed in float precision and only then widened to double. The stored
		/// value therefore carries float rounding rather than matching the remainder done in double
		/// arithmetic.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				char nullValueCol1 = col1AllowNull ? _columns[0].NullValue.charValue : new char();
				float nullValueCol2 = col2AllowNull ? _columns[1].NullValue.floatValue : new float();
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && nullValueCol1 == col1[i]) || (col2AllowNull && nullValueCol2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] % col2[i]);
			}
		}
	}
}
