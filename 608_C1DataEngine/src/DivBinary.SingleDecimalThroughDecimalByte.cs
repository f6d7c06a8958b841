using System.Reflection;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Member names are kept as declared so that code elsewhere can reach this type by name.
	/// </summary>
#if REPEATED_MEMBER
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
#endif
	internal partial class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Float divided by decimal, stored as decimal. The division runs in float, so only float
		/// precision reaches the result.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			// This branch handles inputs that may carry a missing marker. The other branch does no
			// marker checks, so a marker value there is divided like any other number.
			if (this._allowNull)
			{
				// The per-column flags and markers are read once before the loop, so a change to
				// the columns during the loop has no effect on this call.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// The 0 used when the column has no marker is never compared. The && in the row
				// test skips the comparison whenever the flag is false.
				float num = allowNull ? this._columns[0].NullValue.floatValue : 0f;
				decimal num2 = allowNull2 ? this._columns[1].NullValue.decimalValue : decimal.Zero;
				// Rows where either input is missing get the result column's own marker rather
				// than a computed quotient.
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					// Cancellation is checked before each row, so at most one row is finished
					// after the flag is set.
					if (this._cancelled)
					{
						return;
					}
					// A row is missing if either input equals its column's marker. Only exact
					// equality counts, so a value near the marker is divided normally.
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// Dividing by 0 in float gives an infinity or NaN. Converting that, or any
						// quotient beyond the decimal range, to decimal throws OverflowException
						// and ends the loop partway through.
						res[i] = (decimal)((float)col1[i] / (float)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				// Same division as the marker branch, without marker checks. The same
				// float-to-decimal overflow applies.
				res[j] = (decimal)((float)col1[j] / (float)col2[j]);
			}
		}

		/// <summary>
		/// Decimal divided by long, stored as long. The overloads from here to the end all truncate
		/// the decimal to an integer first and then divide as integers. Example: 7.9 / 2 becomes 7
		/// / 2 = 3, and -7.9 / 2 becomes -7 / 2 = -3.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					// The decimal marker is compared before truncation. A value such as marker +
					// 0.5 is not treated as missing, even though it truncates to the same integer.
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Converting a decimal outside the long range to long throws
						// OverflowException. A divisor of 0 throws DivideByZeroException, and
						// long.MinValue / -1 throws ArithmeticException. Each of these stops the
						// loop with later rows unwritten.
						res[i] = (long)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				// Same checks and exceptions as the marker branch, with no rows treated as
				// missing.
				res[j] = (long)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Long quotient narrowed to int. In an unchecked context the narrowing keeps only the low
		/// 32 bits, so a quotient beyond the int range wraps instead of throwing.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Example: 5000000000 / 1 stays 5000000000 as a long, then narrows to int
						// as 705032704 when unchecked.
						res[i] = (int)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (int)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Long quotient narrowed to short. Only the low 16 bits survive in an unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// Example: 40000 / 1 = 40000, which becomes -25536 as a short when
						// unchecked.
						res[i] = (short)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Long quotient narrowed to sbyte. Only the low 8 bits survive, read as signed.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Example: 200 / 1 = 200, which becomes -56 as an sbyte when unchecked.
						res[i] = (sbyte)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Long quotient narrowed to byte. Only the low 8 bits survive, read as unsigned, so
		/// negative quotients come out positive.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Example: 300 / 1 = 300, which becomes 44 as a byte, and -1 / 1 becomes
						// 255 when unchecked.
						res[i] = (byte)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Long quotient stored as a char code. Only the low 16 bits survive, read as unsigned.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						// Example: -1 / 1 becomes char code 65535 when unchecked.
						res[i] = (char)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (char)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Stored as double, but the division is still integer division on long. The fraction is
		/// lost before the conversion: 7.9 / 2 gives 3.0, not 3.95.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The long-to-double conversion is implicit. Quotients above 2^53 in
						// magnitude may be rounded to the nearest representable double.
						res[i] = (long)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (long)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as float after integer division, so 7.9 / 2 gives 3.0. The long-to-float
		/// conversion keeps about 7 significant digits.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// Example: 123456789 / 1 is stored as the nearest float, 123456792.
						res[i] = (long)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (long)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as decimal, but the quotient is already a truncated long, so the result never has
		/// a fractional part. 7.9 / 2 gives 3.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				long num2 = allowNull2 ? this._columns[1].NullValue.longValue : 0L;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The long-to-decimal conversion is exact for every long, so no precision
						// is lost at this step.
						res[i] = (decimal)((long)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (decimal)((long)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal divided by int, stored as long. The decimal is truncated to int and the division
		/// runs in int, so the long result never exceeds the int range.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				// The int marker is compared directly against the int column without conversion.
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Converting a decimal outside the int range to int throws
						// OverflowException. For example, 3000000000.5 cannot become an int even
						// though the result type is long. A divisor of 0 throws
						// DivideByZeroException.
						res[i] = (int)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (int)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Decimal divided by int, stored as int. The only narrowing is the decimal-to-int
		/// conversion, which throws rather than wraps when the value is out of range.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Example: 9.99 / 4 becomes 9 / 4 = 2. int.MinValue / -1 throws
						// ArithmeticException.
						res[i] = (int)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (int)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Int quotient narrowed to short. Only the low 16 bits survive in an unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// Example: 70000.2 / 1 becomes 70000, which narrows to 4464 as a short
						// when unchecked.
						res[i] = (short)((int)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)((int)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient narrowed to sbyte. Only the low 8 bits survive, read as signed.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)((int)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient narrowed to byte. Negative quotients wrap to values from 128 to 255 when
		/// unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// Example: -10 / 3 = -3 (int division truncates toward zero), which
						// becomes 253 as a byte.
						res[i] = (byte)((int)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)((int)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient stored as a char code, low 16 bits, unsigned.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((int)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (char)((int)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Stored as double after int division, so the fraction is already gone: 7.9 / 2 gives 3.0.
		/// Every int converts to double exactly.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (int)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (int)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as float after int division. Ints above 2^24 in magnitude may round to the
		/// nearest float.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (int)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (int)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as decimal after int division, so there is no fractional part. 10.5 / 4 gives 2.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				int num2 = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((int)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (decimal)((int)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal divided by short, stored as long. The decimal is truncated to short, so any
		/// value outside -32768 to 32767 throws OverflowException even though the result type is
		/// wide.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					// Both sides are widened to int only for the comparison. The test is still
					// exact equality with the short marker.
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The short operands are promoted to int for the division, so
						// short.MinValue / -1 gives 32768 without throwing. A divisor of 0 throws
						// DivideByZeroException.
						res[i] = (short)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Same short truncation and int division as above, stored as int with no narrowing.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Int quotient narrowed back to short. The only value that wraps is 32768, from -32768 /
		/// -1, which becomes -32768 when unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// Example: 100.7 / 3 becomes 100 / 3 = 33.
						res[i] = (short)((short)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)((short)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient of two shorts narrowed to sbyte. Only the low 8 bits survive, so 1000 / 1
		/// becomes -24 when unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((short)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)((short)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient of two shorts narrowed to byte. Negative quotients wrap: -1 / 1 becomes 255
		/// when unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((short)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)((short)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient of two shorts stored as a char code. Negative quotients wrap to the top of
		/// the 16-bit range.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((short)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (char)((short)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Stored as double after int division of shorts, so 7.9 / 2 gives 3.0. The conversion is
		/// exact.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as float after int division of shorts. Every possible quotient fits in a float
		/// exactly.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (short)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as decimal after int division of shorts, so the result is whole.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				short num2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)num2 == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((short)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (decimal)((short)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal divided by sbyte, stored as long. The decimal must lie within -128 to 127 after
		/// truncation, or the conversion throws OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					// The sbyte marker and value are widened to int only for an exact equality
					// test.
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Both sbytes are promoted to int for the division, so -128 / -1 gives 128
						// without throwing. A divisor of 0 throws DivideByZeroException.
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Same sbyte truncation and int division, stored as int with no narrowing.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Int quotient of two sbytes stored as short. Every possible quotient fits, so nothing
		/// wraps.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((sbyte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)((sbyte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// The result marker is held in its own variable because the second column's marker already
		/// uses the sbyte name.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue2 = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = sbyteValue2;
					}
					else
					{
						// Int quotient narrowed back to sbyte. Only 128, from -128 / -1, wraps,
						// becoming -128 when unchecked.
						res[i] = (sbyte)((sbyte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)((sbyte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient of two sbytes narrowed to byte. Negative quotients wrap: -5 / 1 becomes 251
		/// when unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((sbyte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)((sbyte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Int quotient of two sbytes stored as a char code. Negative quotients map to the top of
		/// the 16-bit range.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((sbyte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (char)((sbyte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Stored as double after int division of sbytes, so the fraction is lost: 7.9 / 2 gives
		/// 3.0.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as float after int division of sbytes. All quotients are small and convert
		/// exactly.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (sbyte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stored as decimal after int division of sbytes, so the result is whole.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)sbyteValue == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((sbyte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (decimal)((sbyte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Decimal divided by byte, stored as long. The decimal is truncated to byte, so any value
		/// that truncates outside 0 to 255, including any negative below -0.99, throws
		/// OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					// The byte marker and value are widened to int only for an exact equality
					// test.
					if (allowNull && num == col1[i] || (allowNull2 && (int)byteValue == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Both bytes are promoted to int, so the quotient is 0 to 255. A divisor
						// of 0 throws DivideByZeroException.
						res[i] = (byte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Same byte truncation and int division, stored as int.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)byteValue == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (byte)col1[i] / col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (byte)col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Quotient of two bytes stored as short. The range 0 to 255 always fits.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)byteValue == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((byte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (short)((byte)col1[j] / col2[j]);
			}
		}

		/// <summary>
		/// Quotient of two bytes narrowed to sbyte. Values from 128 to 255 wrap to negatives: 200 /
		/// 1 becomes -56 when unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				decimal num = allowNull ? this._columns[0].NullValue.decimalValue : decimal.Zero;
				byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						return;
					}
					if (allowNull && num == col1[i] || (allowNull2 && (int)byteValue == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Example: 255.9 / 2 becomes 255 / 2 = 127, which still fits in an sbyte.
						res[i] = (sbyte)((byte)col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				if (this._cancelled)
				{
					return;
				}
				res[j] = (sbyte)((byte)col1[j] / col2[j]);
			}
		}
	}
}
