/*
 * Computes element-wise remainders for a modulo operation whose left operand column holds sbyte
 * values. There is one overload for each pairing of right-operand type (int, short, sbyte, byte,
 * char, double) with a result type, and the static types of the three arrays decide which overload
 * runs. Every overload fills res[0..count) with col1[i] % col2[i] and follows the same two paths.
 * When _allowNull is set, it reads each input column's null sentinel from _columns[0] and
 * _columns[1] and the result sentinel from _resultColumn, and writes that result sentinel wherever
 * either operand equals its column's sentinel. Otherwise a plain loop runs with no checks. The
 * typed sentinel accessors each overload reads (sbyteValue, intValue and so on) assume that col1,
 * col2 and res hold the types of _columns[0], _columns[1] and _resultColumn.
 */
using SmartAssembly.Attributes;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Int divisor, char result: both operands are reduced with C# int remainder and the int
		/// result is narrowed to a UTF-16 code unit. All three arrays must hold at least count
		/// elements, or indexing throws IndexOutOfRangeException; a count of zero or less writes
		/// nothing.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
		{
			// This flag gates the whole sentinel path. When it is false, no element is ever
			// treated as null, even if a column itself allows nulls.
			if (this._allowNull)
			{
				// The per-column flags let a side that cannot be null skip its comparison inside
				// the loop through && short-circuiting.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// The fallback 0 is never compared: when allowNull is false, the && stops before b
				// is used, so a real 0 in col1 is not taken for null.
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				int num = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				// This is read once before the loop; it is the value that stands for null in the
				// result column's own type.
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					// Null propagates if either side matches its sentinel, so one null operand is
					// enough and the remainder is not computed. That also means a zero divisor
					// sitting in a null row never raises an exception.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
				return;
			}
			// This fast path has no null checks: every slot gets the computed remainder, and a
			// zero divisor still throws.
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Int divisor, double result: the remainder is taken in int and only then converted. A
		/// zero divisor therefore throws instead of giving NaN, and the conversion is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				int num = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Int divisor, float result: |col1[i] % col2[i]| never exceeds |col1[i]|, which is at most
		/// 128, so the int-to-float conversion loses no precision.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				int num = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Int divisor, decimal result: the integer remainder is converted exactly. For example, -9
		/// % 4 = -1 gives -1m.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				int num = allowNull2 ? this._columns[1].NullValue.intValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Short divisor, long result: both operands are widened to long before %. This gives the
		/// same value as int remainder, since neither operand exceeds the short range.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				// The short sentinel is compared with col2[i] after both are promoted to int,
				// which preserves the values exactly.
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)col1[i] % (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)col1[j] % (long)col2[j];
			}
		}
		/// <summary>
		/// Short divisor, int result: both sides are cast to int, the type C# would promote them to
		/// anyway, so the cast changes no value.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)col1[i] % (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)col1[j] % (int)col2[j];
			}
		}
		/// <summary>
		/// Short divisor, short result: the remainder keeps the dividend's sign and |r| ≤ |col1[i]|
		/// ≤ 128, so the (short) cast never wraps. For example, -128 % 300 = -128.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Short divisor, sbyte result: r lies between 0 and col1[i] with col1[i]'s sign, so it
		/// always falls in -128..127 and the (sbyte) cast keeps its value.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Short divisor, byte result: non-negative remainders fit, but a negative one wraps in the
		/// default unchecked context. For example, -5 % 3 = -2 becomes 254.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Short divisor, char result: a negative remainder wraps to a high code unit, so -1
		/// becomes 65535, the same way it does for the int-divisor overload.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Short divisor, double result: C# applies int remainder to sbyte and short operands, so a
		/// zero divisor throws DivideByZeroException before the conversion to double.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Short divisor, float result: the integer remainder is at most 128 in magnitude, which
		/// float represents exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Short divisor, decimal result: the remainder is computed in int and converted. For
		/// example, 100 % -7 = 2 gives 2m, because the sign follows the dividend.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				short num = allowNull2 ? this._columns[1].NullValue.shortValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Sbyte divisor, long result: widening to long first means -128 % -1 evaluates to 0. No
		/// overflow is possible because the dividend is never the minimum of the operand type.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				// The second sentinel is also read as sbyte, since both inputs share that element
				// type.
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Both sbyte comparisons are done in int, which keeps the values exact. For
					// example, a sentinel of -1 matches only an element of -1.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)col1[i] % (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)col1[j] % (long)col2[j];
			}
		}
		/// <summary>
		/// Sbyte divisor, int result: the explicit casts match the int promotion C# applies to
		/// sbyte operands.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)col1[i] % (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)col1[j] % (int)col2[j];
			}
		}
		/// <summary>
		/// Sbyte divisor, short result: since |r| &lt; 128, the (short) cast never changes the
		/// value.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Sbyte divisor, sbyte result: the remainder cannot leave -128..127. For example, -128 % 3
		/// = -2, which fits without wrapping.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Sbyte divisor, byte result: negative remainders wrap modulo 256, so -100 % 7 = -2 is
		/// stored as 254.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Sbyte divisor, char result: a non-negative remainder becomes the code unit with that
		/// number, while a negative one wraps into the top of the char range.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Sbyte divisor, double result: the remainder is an int, so for example -9 % 4 = -1 gives
		/// -1.0, and a zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Sbyte divisor, float result: this uses the same integer remainder as the double
		/// overload, converted exactly to float.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Sbyte divisor, decimal result: the int remainder is converted to decimal with no
		/// rounding.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				sbyte b2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && (int)b2 == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, long result: col2[i] passes through ulong on its way to long. Its value of
		/// 0..255 is unchanged, so the signed long remainder gives, for example, -10 % 4 = -2.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				// The byte sentinel is compared directly with col2[i]; both are byte, so no sign
				// extension is involved.
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The left side uses sbyte equality and the right side byte equality. A match
					// on either one selects the result sentinel.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)col1[i] % (long)((ulong)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)col1[j] % (long)((ulong)col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, int result: the byte is zero-extended to int, so a divisor of 200 stays
		/// 200 and -150 % 200 = -150.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)col1[i] % (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)col1[j] % (int)col2[j];
			}
		}
		/// <summary>
		/// Byte divisor, short result: |r| ≤ 128, so the narrowing to short keeps the value.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, sbyte result: r has the sign of col1[i] and magnitude no greater than
		/// |col1[i]|, so it always fits in sbyte.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, byte result: only a negative dividend can give a negative r, and that r
		/// wraps. For example, -3 % 10 = -3 is stored as 253.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, char result: this is the same int remainder, cast to char with unchecked
		/// wrapping for negative values.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Byte divisor, double result: the int remainder is computed first, so a zero byte divisor
		/// throws DivideByZeroException instead of producing NaN.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Byte divisor, float result: the small integer remainder converts to float exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Byte divisor, decimal result: the remainder is converted to decimal exactly. For
		/// example, 127 % 10 = 7 gives 7m.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				byte b2 = allowNull2 ? this._columns[1].NullValue.byteValue : 0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && b2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Char divisor, long result: the divisor is the char's code unit (0..65535), widened to
		/// long. For example, -100 % 'A' (65) = -35.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				// The fallback '\0' is never compared, because allowNull2 being false
				// short-circuits the test. A real '\0' in col2 is therefore treated as a zero
				// divisor and not as null.
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The char sentinel is compared by code unit with each col2 element.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)col1[i] % (long)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)col1[j] % (long)col2[j];
			}
		}
		/// <summary>
		/// Char divisor, int result: the char is promoted to its code unit. A '\0' divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)col1[i] % (int)col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)col1[j] % (int)col2[j];
			}
		}
		/// <summary>
		/// Char divisor, short result: the magnitude of the remainder stays at or below 128, so the
		/// short cast is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (short)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Char divisor, sbyte result: every remainder falls in -128..127, because it cannot exceed
		/// the dividend's magnitude.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (sbyte)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Char divisor, byte result: a negative col1[i] gives a negative remainder that wraps
		/// modulo 256.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (byte)((int)col1[j] % (int)col2[j]);
			}
		}
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)((int)col1[i] % (int)col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (char)((int)col1[j] % (int)col2[j]);
			}
		}
		/// <summary>
		/// Char divisor, double result: sbyte and char both promote to int, so this is integer
		/// remainder and a '\0' divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Char divisor, float result: the int remainder is converted to float exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = col1[j] % col2[j];
			}
		}
		/// <summary>
		/// Char divisor, decimal result: the int remainder is converted to decimal.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				char c = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && c == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (decimal)(col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Double divisor, long result: col1[i] is widened to double and a floating-point remainder
		/// is taken, which keeps the sign of the dividend. For example, 7 % 2.5 = 2.0 and -7 % 2.5
		/// = -2.0. A zero or NaN divisor gives NaN instead of throwing, and an infinite divisor
		/// returns the dividend.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				// The double sentinel is matched by exact == equality, so a NaN sentinel never
				// equals any element.
				double num = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Only the exact sentinel value selects the null result; a double that differs
					// from it in any bit is treated as data.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The cast to long truncates toward zero, so 5 % 1.5 = 0.5 becomes 0.
						// Casting a NaN to an integer in an unchecked context gives an unspecified
						// value in C#.
						res[i] = (long)((double)col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (long)((double)col1[j] % col2[j]);
			}
		}
		/// <summary>
		/// Double divisor, int result: this uses the same floating remainder as the long overload
		/// and truncates toward zero on the (int) cast. For example, -9 % 4.0 = -1.0 becomes -1.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte b = allowNull ? this._columns[0].NullValue.sbyteValue : 0;
				double num = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					// As in the long-result overload, the double sentinel is matched with exact
					// equality before the remainder is computed.
					if ((allowNull && (int)b == (int)col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						// Finite remainders are bounded by |col1[i]| ≤ 128, so the int cast is in
						// range. Only a zero or NaN divisor produces the NaN case.
						res[i] = (int)((double)col1[i] % col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count; j++)
			{
				res[j] = (int)((double)col1[j] % col2[j]);
			}
		}
	}
}
