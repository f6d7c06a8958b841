/*
 * Computes element-wise remainders for a modulo operation whose left column holds doubles, with
 * overloads for right columns of short, sbyte, byte, char, double and float and for several result
 * element types. Each overload widens the right operand to double, applies C#'s % (the remainder
 * of truncated division, carrying the dividend's sign), then narrows to the result type. When
 * _allowNull is set, the null sentinels of both input columns and of _resultColumn are read once
 * from state shared through the base class. Any row where either operand equals its column's
 * sentinel receives the result sentinel instead. Every overload fills res[0..count-1] from col1
 * and col2 over the same range.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Both branches compute the same remainder and round it to float, so 10.1 % 3, about 1.1
		/// in double, is stored as the nearest float to that value.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			// With _allowNull false no sentinel is consulted, so every row is divided, including
			// any that happen to hold a column's null marker.
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				// Reading _columns[1] requires the operation to hold at least two input columns.
				// These per-column flags decide whether that side's sentinel takes part in the row
				// check.
				bool flag2 = this._columns[1].AllowNull;
				// When the left column cannot be null, 0.0 is only a placeholder: flag is false,
				// so the && in the loop short-circuits and num is never compared.
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				short num2 = flag2 ? this._columns[1].NullValue.shortValue : (short)0;
				// The result sentinel is fetched once before the loop rather than per row. It is
				// read even when neither input allows null, and is then never written.
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					// One operand matching its own column's sentinel is enough to mark the row
					// null. The check comes before the division, so a sentinel value never reaches
					// the % operator.
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						// The short divisor widens exactly to double. A zero divisor makes the
						// remainder NaN, which stays NaN after the float cast; for example, 5.0 %
						// 0 gives NaN.
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				// count bounds all three arrays; each must hold at least count elements, and a
				// count of zero or less writes nothing.
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Decimal results come from the double remainder, not from decimal arithmetic, so 7.5 % 2
		/// is computed as 1.5 in double and then converted to 1.5m.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				short num2 = flag2 ? this._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// The explicit double-to-decimal conversion throws OverflowException on
						// NaN or infinity, so a zero divisor stops the loop, leaving the rows
						// before it already written.
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)((double)col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Integer results truncate the double remainder toward zero: 7.9 % 3 is 1.9 and stores 1,
		/// while -7.9 % 3 is -1.9 and stores -1, because the remainder keeps the dividend's sign.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				// The 0 default is a placeholder for a right column that cannot be null; like num,
				// it is compared only when flag2 is true.
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The (int) casts widen both sbytes before comparing and do not change the
					// outcome; a sentinel of -1 matches only a stored -1.
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// A negative divisor does not flip the sign: 7.0 % -3 gives 1, since
						// double % follows the dividend, not the divisor.
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// An sbyte divisor has magnitude at most 128 and |remainder| &lt; |divisor|, so any finite
		/// remainder fits in int. A zero divisor or infinite dividend gives NaN, whose unchecked
		/// integer cast has no value the language specifies.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Finite remainders lie strictly between -128 and 128 here, so the truncated value fits in
		/// short.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// With an sbyte divisor the truncated remainder falls within -127..127 and fits the
		/// result; for example, 300.5 % -128 is 44.5 and stores 44.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// A non-negative dividend gives a remainder 0..127 that fits in byte. A negative one, such
		/// as -5.0 % 3 = -2, lies outside byte's range, where C# leaves the unchecked cast
		/// unspecified.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The remainder is cast to ushort first and then taken as a UTF-16 code, so 70.0 % 100 =
		/// 70 stores the char whose code is 70.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// No narrowing happens. The double remainder is stored as is, NaN for a zero divisor
		/// included.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				// The double sentinel is written unchanged into flagged rows, so it can be told
				// apart from computed values only if no real remainder equals it.
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// Rounding to float keeps NaN as NaN. Unlike the integer and decimal results, a zero
		/// divisor therefore yields a defined value here.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// col1 is already double, so its cast changes nothing. The right operand widens from sbyte
		/// before % is applied.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				sbyte b = flag2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// NaN from a zero divisor makes this conversion throw, unless the right
						// column's sentinel is 0 with AllowNull set, which diverts such rows to
						// the sentinel first.
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)((double)col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// byte divisors run 0..255 and are never negative, so the remainder's sign comes only from
		/// col1.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				// The byte sentinel defaults to 0 when unused; the short-circuited && keeps that
				// default out of the comparison.
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The truncation trims any fraction of the remainder: 1000.0 % 255 gives 235 (1000 -
		/// 3·255), and 1000.7 % 255 gives about 235.7, which stores 235.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// |remainder| is below 255, so any finite value truncates into short's range.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Remainders of 128..254, such as 200.0 % 255 = 200, lie beyond sbyte's maximum 127. C#
		/// leaves the unchecked cast of such a double unspecified, so only results in -128..127 are
		/// defined.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// For a non-negative dividend the remainder is 0..254 and fits in byte; for example, 512.0
		/// % 255 gives 2.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Non-negative finite remainders below 255 become char codes 0..254 through the ushort
		/// step.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Example: 10.0 % 4 stores 2.0, and 10.5 % 4 stores 2.5, with no truncation because the
		/// result stays double.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// The byte divisor widens exactly. Only the final remainder is rounded to float.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// A byte value of 0 divides to NaN, and converting NaN to decimal throws; only a right
		/// sentinel of 0 with AllowNull set keeps such rows away from the conversion.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				byte b = flag2 ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && (int)b == (int)col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)((double)col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// A char divisor is its code unit, 0..65535, so it is never negative; a '\0' divisor gives
		/// NaN.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				// '\0' is the placeholder when the right column cannot be null and is compared
				// only when flag2 is true.
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// char equality compares UTF-16 code units, so the sentinel matches only the
					// identical code.
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The char widens to its numeric code: 100.0 % 'A' divides by 65 and gives
						// 35.
						res[i] = (long)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Finite remainders are below 65535 in magnitude, so they fit in int after truncation.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (int)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// A char divisor allows remainders up to 65534, beyond short's 32767; 40000.0 % 50000
		/// gives 40000, which lies outside the range the unchecked cast defines.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Only remainders within -128..127 have a defined sbyte result. Larger char divisors
		/// easily produce remainders outside that span.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Only remainders 0..255 map to a defined byte. A dividend smaller than the divisor passes
		/// through unchanged, for example 200.0 % 'z' = 78, since 'z' is 122.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Non-negative remainders below 65535 become char codes; 70000.0 % 65535 gives 4465, which
		/// is stored as the char with code 4465.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(ushort)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The remainder is kept in full double precision. Only the divisor is converted, from its
		/// char code.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % (double)col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] % (double)col2[j];
				}
			}
		}

		/// <summary>
		/// Rounding to float applies to the remainder alone. The char-to-double widening before it
		/// is exact.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// A '\0' divisor yields NaN and makes the decimal conversion throw, unless the right
		/// sentinel is '\0' with AllowNull set.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				char c = flag2 ? this._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)((double)col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// Neither operand needs widening. (long) truncates toward zero, so 10.5 % 3.2, about 0.9,
		/// stores 0.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				// Both sentinels are doubles and match only on exact equality. A value differing
				// in the last bit is divided like any other row.
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Unlike the integer-divisor overloads, this divisor may be fractional,
						// infinite or NaN; a NaN in either operand, or a zero divisor, gives NaN.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// A remainder of -0.0, as in -9.0 % 4.5, truncates to integer 0, so the sign of a zero
		/// remainder is lost.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (int)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// |remainder| &lt; |col2|, so a fractional or small divisor keeps results well inside
		/// short. A large divisor can pass through a large dividend unchanged.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Results have defined values only within -128..127. For example, 5.75 % 2.5 is 0.75,
		/// which stores 0.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// 513.25 % 256 gives 1.25 and stores 1. A negative remainder falls outside byte's defined
		/// range.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				byte byteValue = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (byte)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// The remainder must lie within 0..65535 for the ushort step to give a defined char code.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				char charValue = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (char)(ushort)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Example: 7.5 % -2 stores 1.5 and -7.5 % 2 stores -1.5. With an infinite divisor and a
		/// finite dividend, the dividend is returned unchanged.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				float floatValue = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (float)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// The conversion throws OverflowException for NaN, for infinity, and for magnitudes beyond
		/// decimal's range; with an infinite divisor the remainder equals col1, so a huge col1 can
		/// overflow too.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				double num2 = flag2 ? this._columns[1].NullValue.doubleValue : 0.0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)((double)col1[i] % (double)col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (decimal)((double)col1[j] % (double)col2[j]);
				}
			}
		}

		/// <summary>
		/// The float divisor widens exactly to double before %, but the sentinel comparison stays
		/// in float.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				// 0f is the unused placeholder when the right column cannot be null.
				float num2 = flag2 ? this._columns[1].NullValue.floatValue : 0f;
				long longValue = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// num2 == col2[i] compares floats before any widening, so a row is flagged
					// only when its float equals the float sentinel exactly.
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Example: 9.5 % 2.5f is 2.0 and stores 2. A NaN or zero float divisor
						// makes the remainder NaN.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (long)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Truncation keeps the sign of col1: -9.5 % 2.5f is -2.0 and stores -2.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				float num2 = flag2 ? this._columns[1].NullValue.floatValue : 0f;
				int intValue = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (int)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// A float divisor can be far larger than short's range, and a dividend smaller than the
		/// divisor is returned whole; 40000.0 % 1e6f gives 40000, outside short.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				float num2 = flag2 ? this._columns[1].NullValue.floatValue : 0f;
				short shortValue = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (short)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Only remainders that truncate into -128..127 are defined; for example, 130.5 % 4f gives
		/// 2.5 and stores 2.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = this._columns[0].AllowNull;
				bool flag2 = this._columns[1].AllowNull;
				double num = flag ? this._columns[0].NullValue.doubleValue : 0.0;
				float num2 = flag2 ? this._columns[1].NullValue.floatValue : 0f;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					res[j] = (sbyte)(col1[j] % col2[j]);
				}
			}
		}
	}
}
