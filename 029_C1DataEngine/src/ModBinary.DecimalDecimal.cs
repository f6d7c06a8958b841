/*
 * Computes the remainder col1 % col2 row by row for two decimal operand columns. There is one Op
 * overload for each result element type, and each converts the decimal remainder into that type.
 * Every overload follows the same pattern. When _allowNull is set, a row whose operand matches its
 * column's NullValue gets the result column's NullValue. Otherwise the remainder is computed and
 * converted.
 */
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	#region modulo operations

	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Returns the remainder as a long. For 7.5 % 2 the remainder is 1.5, which the cast
		/// truncates to 1. The remainder takes the sign of col1, so -7 % 3 gives -1.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				// The 0 placeholders are never compared, because the allowNull tests short-circuit
				// first.
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					// A null on either side skips the division, so a divisor row equal to its null
					// sentinel is never divided by.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// Decimal % throws DivideByZeroException for a zero divisor, and the cast
						// to long throws OverflowException when the remainder is out of range.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				// Without null handling every row is divided. A zero in col2 stops the loop with
				// an exception, and later rows are left unwritten.
				for (var i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Returns an int result; the cast truncates toward zero and throws OverflowException
		/// outside the int range.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Returns a short result. 100000 % 70000 = 30000 fits, while a remainder above 32767 makes
		/// the cast throw OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// An sbyte result holds only remainders from -128 to 127; any other remainder makes the
		/// cast throw OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// A byte result holds 0 to 255. A negative remainder, which arises when col1 is negative,
		/// as in -7 % 3 = -1, makes the cast throw.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// A char result stores the remainder as a UTF-16 code value, so 65 % 100 = 65 stores 'A';
		/// a negative remainder throws OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// The remainder is already decimal, and converting it to double may round
						// it to the nearest representable double, as with 0.1.
						res[i] = (double)(decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (double)(decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Returns a float result, which keeps about seven significant digits. 1234567.89 %
		/// 10000000 is stored rounded to about 1234568.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (float)(decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = (float)(decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Returns a decimal result with no conversion, so the remainder is stored as computed; 7.5
		/// % 2 stores 1.5.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var nullValue1 = allowNull1 ? this._columns[0].NullValue.decimalValue : 0;
				var nullValue2 = allowNull2 ? this._columns[1].NullValue.decimalValue : 0;
				var nullValueRes = this._resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

	}

	#endregion
}
