using System;

namespace C1.DataEngine
{
	using SmartAssembly.Attributes;

	/// <summary>
	/// Divides an sbyte column element by element by a second column, with one overload for each
	/// divisor and result type. Each overload writes res[i] for i from 0 up to count, so col1, col2
	/// and res must each hold at least count items. A count of zero writes nothing.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands promote to int, so the quotient truncates toward zero: -7 / 2 = -3. A zero
		/// divisor throws DivideByZeroException, and rows already written stay written.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			// _allowNull selects the path with marker checks. When it is false, no row is compared
			// with a marker, so marker values are divided like any other number.
			if (this._allowNull)
			{
				// The null markers are read once before the loop rather than once per row.
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				// A column that does not allow nulls gets 0 here. The allowNull test
				// short-circuits before this value is compared, so a real 0 in that column is
				// never taken as null.
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				// This marker is written in the result type as it stands, whatever the input
				// markers are.
				long longValue = this._resultColumn.NullValue.longValue;

				// _cancelled is tested before each row. After a cancel, rows from that index
				// onward keep whatever res held before.
				for (int i = 0; i < count && !this._cancelled; i++)
				{
					// If either input matches its marker, the row gets the result marker and the
					// division is skipped. A null row whose divisor is 0 therefore does not throw.
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = longValue;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				// Same division with no marker checks, so an input holding its marker value is
				// divided as an ordinary number.
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient lies in -128..128 (-128 / -1 = 128), so it always fits an int.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				int intValue = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = intValue;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A quotient in -128..128 always fits a short, so the cast keeps the value.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				short shortValue = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = shortValue;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient can reach 128 (-128 / -1), which an sbyte cannot hold. In the default
		/// unchecked context it wraps to -128; under checked arithmetic it throws
		/// OverflowException.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = sbyteValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap when narrowed unchecked: -6 / 2 = -3 is stored as 253.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = byteValue;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is stored as a UTF-16 code unit. Negatives wrap unchecked, so -3 becomes
		/// 65533.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				char charValue = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = charValue;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The division runs in int before widening, so the fraction is dropped: 7 / 2 stores 3.0,
		/// not 3.5. A zero divisor throws instead of giving infinity.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = doubleValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// The integer quotient is widened to float, so 7 / 2 stores 3.0f. A zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				float floatValue = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = floatValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// The integer quotient converts to decimal exactly in this range, so 7 / 2 stores 3m. A
		/// zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = decimalValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Both sbyte operands promote to int. Truncation toward zero and DivideByZeroException on
		/// a zero divisor apply as above.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = longValue;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient lies in -128..128, which an int always holds.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = intValue;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient lies in -128..128, which a short always holds.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = shortValue;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// -128 / -1 = 128 does not fit an sbyte. It wraps to -128 unchecked and throws
		/// OverflowException when checked.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = sbyteValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap unchecked: -10 / 5 = -2 is stored as 254.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = byteValue;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap to high code units unchecked: -1 becomes 65535.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = charValue;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The division is done in int first, so -7 / 2 stores -3.0. A zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = doubleValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// The division is done in int first, so 9 / 4 stores 2.0f. A zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = floatValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// The integer quotient is converted to decimal, so 9 / 4 stores 2m.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue2 = allowNull2 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = decimalValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The byte divisor promotes to int as 0..255, so the quotient stays within -128..127. A
		/// zero divisor throws.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				long longValue = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = longValue;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient stays within -128..127 and always fits an int.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				int intValue = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = intValue;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient stays within -128..127 and always fits a short.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = shortValue;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// An unsigned divisor cannot flip -128 to 128, so every quotient fits an sbyte.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = sbyteValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap unchecked: -100 / 3 = -33 is stored as 223.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = byteValue;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Negative quotients wrap unchecked: -33 becomes 65503.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				char charValue = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = charValue;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The division is done in int first, so 100 / 3 stores 33.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				double doubleValue = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = doubleValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif

		/// <summary>
		/// The division is done in int first, so 100 / 3 stores 33.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				float floatValue = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = floatValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif

		/// <summary>
		/// The integer quotient is converted to decimal, so 100 / 3 stores 33m.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullValue2 = allowNull2 ? this._columns[1].NullValue.byteValue : (byte)0;
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = decimalValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The char divisor promotes to int as its code unit, 0..65535. The quotient stays within
		/// -128..127, and a zero code unit throws DivideByZeroException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				long longValue = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = longValue;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The quotient stays within -128..127, so it always fits an int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				int intValue = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = intValue;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The quotient stays within -128..127, so it always fits a short.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				short shortValue = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = shortValue;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A divisor of at least 1 keeps the quotient within -128..127, so every quotient fits an
		/// sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = sbyteValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// Negative quotients wrap unchecked: -5 / 1 = -5 is stored as 251.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				byte byteValue = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = byteValue;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A char divisor of 2 turns -9 into -4, which wraps unchecked to code unit 65532.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				char charValue = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = charValue;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The division is done in int first, so 9 / 2 stores 4.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				double doubleValue = this._resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = doubleValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif

		/// <summary>
		/// The division is done in int first, so 9 / 2 stores 4.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				float floatValue = this._resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = floatValue;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] / col2[i];
			}
		}
#endif

		/// <summary>
		/// The integer quotient is converted to decimal, so 9 / 2 stores 4m.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2.Equals(col2[i])))
						res[i] = decimalValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The sbyte operand promotes to double, so the division is floating point: 7 / 2.0 = 3.5,
		/// which the cast truncates to 3. A zero divisor gives infinity or NaN instead of throwing.
		/// Converting those, or any quotient outside long's range, gives an unspecified value when
		/// unchecked.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				long longValue = this._resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					// The double marker is compared with ==. Under == NaN equals nothing, so a NaN
					// marker matches no row.
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = longValue;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The quotient can be large: 7 / 0.5 = 14, and 100 / 1e-9 = 1e11 is beyond int's range.
		/// Values out of range, infinity and NaN give an unspecified int unchecked and throw
		/// OverflowException when checked.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				int intValue = this._resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = intValue;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The double converts straight to short, truncating toward zero. Results outside
		/// -32768..32767, infinity and NaN are unspecified unchecked.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				short shortValue = this._resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = shortValue;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// 1 / 0.01 = 100 fits an sbyte, but 1 / 0.001 = 1000 does not, and it gives an unspecified
		/// value unchecked.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = sbyteValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// Negative quotients such as -1 / 0.5 = -2 fall outside byte's range. When converted from
		/// double they are unspecified unchecked rather than wrapping like an integer.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				byte byteValue = this._resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = byteValue;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The double quotient is truncated to a code unit. Values outside 0..65535, infinity and
		/// NaN are unspecified unchecked.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool allowNull = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				sbyte nullValue = allowNull ? this._columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullValue2 = allowNull2 ? this._columns[1].NullValue.doubleValue : 0d;
				char charValue = this._resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
				{
					if ((allowNull && nullValue.Equals(col1[i])) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = charValue;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
#endif
	}
}
