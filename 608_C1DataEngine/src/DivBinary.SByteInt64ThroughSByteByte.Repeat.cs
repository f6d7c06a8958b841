/*
 * Divides each value of an sbyte column by the matching value of a long, int, short, sbyte or byte
 * column, and writes the quotient into a result array of a numeric or char type. Each Op overload
 * reads state held by BinaryOperation. When _allowNull is set, it takes a loop that compares each
 * operand with the NullValue marker of _columns[0] or _columns[1] and writes the _resultColumn
 * marker for null rows; otherwise it takes a plain loop. Every overload divides integers at the
 * promoted operand type and converts the truncated quotient to the result type only afterwards.
 * _cancelled is polled before each element, and all three arrays must hold at least count items.
 */
namespace C1.DataEngine
{
	using System;
	using SmartAssembly.Attributes;
	using System.Reflection;
	
	/// <summary>
	/// Supplies the division bodies for the typed Op hooks of BinaryOperation, one overload per
	/// combination of right operand type and result type, all with an sbyte left operand.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Divides sbyte by long into float. The sbyte is widened to long, the quotient is
		/// truncated toward zero, and then it becomes a float: 7 / 2L gives 3, stored as 3f, not
		/// 3.5f.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, System.Single[] res, int count)
		{
			// Decided once per call, so the plain loop below never touches the null markers.
			if (this._allowNull)
			{
				// Each operand column keeps its own AllowNull flag, so one side can carry null
				// markers while the other does not.
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				// When the column has no null marker the placeholder 0 is never compared, because
				// the && in the row test stops first; a genuine 0 is therefore not mistaken for
				// null.
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				long num = flag2 ? base._columns[1].NullValue.longValue : 0L;
				// The marker for null results is read once before the loop rather than for every
				// row.
				float singleValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					// A cancel stops the loop early and leaves res from index i onward as the
					// caller supplied it; the method returns normally, with no sign of the partial
					// fill.
					if (this._cancelled)
					{
						break;
					}
					// A row is null when either operand equals its column's marker. The division
					// is skipped for such rows, so a divisor that equals the marker, even 0, never
					// reaches the division.
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						// Integer division by a non-null 0 throws DivideByZeroException. Because
						// the dividend is an sbyte, the quotient's magnitude is at most 128, so
						// the float holds it exactly.
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
				return;
			}
			// Path used when _allowNull is false: every row is divided and no marker is consulted.
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by long into decimal. The long quotient converts to decimal exactly, but
		/// any fraction is already gone: -9 / 4L gives -2, stored as -2m.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				long num = flag2 ? base._columns[1].NullValue.longValue : 0L;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by int into long. The int quotient widens implicitly to long, so no cast
		/// is needed; -128 / -1 gives 128 without overflow, because the dividend is an sbyte.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					// Same null rule as the other overloads: the left side is compared as sbyte
					// and the right side as int against their own markers.
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by int into int. The result type equals the type of the division, so the
		/// quotient is stored unchanged, for example 100 / 7 gives 14.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by int into short. Quotients lie in -128 to 128, so the narrowing cast to
		/// short keeps every value.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						// The explicit cast is needed because the division yields int; for example
						// -50 / 3 gives -16, which a short holds.
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by int into sbyte. Every quotient fits except 128, which arises only from
		/// -128 / -1.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// In an unchecked context (sbyte)128 wraps to -128; with overflow checking
						// on, the cast would throw OverflowException.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by int into byte. Positive quotients up to 128 fit as they are; a negative
		/// quotient does not.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						// In an unchecked context a negative quotient wraps modulo 256: -10 / 2
						// gives -5, stored as 251.
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by int into char, storing the quotient as a UTF-16 code unit; 65 / 1
		/// stores 'A'.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by int into double. The conversion happens after the integer division, so
		/// 5 / 2 stores 2.0, not 2.5.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by int into float. The division is still integer division, so -5 / 2 gives
		/// -2 and stores -2f.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, System.Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				float singleValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						// The int quotient converts to float implicitly, and every value in -128
						// to 128 is exact.
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by int into decimal. The integer quotient is converted exactly, so 9 / 4
		/// stores 2m.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				int num = flag2 ? base._columns[1].NullValue.intValue : 0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by short into long. Both operands are promoted to int, so this is int
		/// division whose quotient then widens to long.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				// The short marker is kept as short and compared with col2[i] after both are
				// promoted to int, so it matches only the same short value.
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by short into int, storing the int quotient of the promoted operands
		/// directly: -100 / 30 gives -3.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by short into short. The division is done in int, so the cast back to
		/// short is required and never loses a value in -128 to 128.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by short into sbyte. The only quotient outside the sbyte range is 128,
		/// from -128 / -1.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// Unchecked, 128 wraps to -128 here; under overflow checking the cast
						// throws.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by short into byte. A negative quotient such as -3 wraps to 253 when
		/// unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by short into char. A non-negative quotient becomes the code unit of that
		/// number, and a negative one wraps modulo 65536 when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by short into double, after integer division of the int-promoted operands,
		/// so 1 / 2 stores 0.0.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by short into float, converting the truncated int quotient implicitly; 7 /
		/// 3 stores 2f.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, System.Single[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				float singleValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by short into decimal. The int quotient is converted exactly, with the
		/// fraction already truncated.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				short num = flag2 ? base._columns[1].NullValue.shortValue : (short)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into long. Both sides are promoted to int before dividing, so
		/// -128 / -1 yields 128 rather than overflowing the sbyte range.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				// The right column's marker is read as sbyte because that column holds sbyte
				// values.
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into int, storing the promoted int quotient as it is: 127 / -2
		/// gives -63.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into short. The cast from the int quotient is required but never
		/// changes a value.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into sbyte. The value read from _resultColumn is a separate
		/// marker from the right operand's, even though both are sbyte.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue2 = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
					{
						res[i] = sbyteValue2;
					}
					else
					{
						// Only -128 / -1 gives 128, which wraps to -128 in an unchecked context.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into byte. When unchecked, a negative quotient wraps: -1 / 1
		/// stores 255.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into char; 90 / 1 stores 'Z', and a negative quotient wraps to a
		/// high code unit when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into double. The truncation happens before the widening, so -7 /
		/// 2 stores -3.0.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				double doubleValue = base._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into float, which holds every quotient from -128 to 128 exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				float singleValue = base._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by sbyte into decimal. The integer quotient converts exactly: 100 / 3
		/// stores 33m.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte sbyteValue = flag2 ? base._columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal decimalValue = base._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && sbyteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by byte into long. Both sides are promoted to int; since the divisor is
		/// never negative, the quotient's sign follows the dividend, for example -9 / 4 gives -2.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				// The right column's marker is a byte, so it can match only values from 0 to 255.
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				long longValue = base._resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by byte into int. The divisor is at least 1 when non-null and non-zero, so
		/// quotients stay within -128 to 127.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				int intValue = base._resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = col1[i] / col2[i];
			}
		}

		/// <summary>
		/// Divides sbyte by byte into short. The cast from the int quotient never alters a value
		/// here.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				short shortValue = base._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by byte into sbyte. With a non-negative divisor, every quotient lies in
		/// -128 to 127, so this cast keeps every value.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				sbyte sbyteValue = base._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by byte into byte. A negative dividend gives a negative quotient, which
		/// wraps when unchecked: -20 / 4 gives -5, stored as 251.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				byte byteValue2 = base._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					// Same null rule as the other overloads: the sbyte and byte operands are each
					// compared with their own column markers.
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
					{
						res[i] = byteValue2;
					}
					else
					{
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides sbyte by byte into char. A non-negative quotient maps to that code unit, for
		/// example 48 / 1 stores '0'; a negative one wraps modulo 65536 when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool flag = base._columns[0].AllowNull;
				bool flag2 = base._columns[1].AllowNull;
				sbyte b = flag ? base._columns[0].NullValue.sbyteValue : (sbyte)0;
				byte byteValue = flag2 ? base._columns[1].NullValue.byteValue : (byte)0;
				char charValue = base._resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (this._cancelled)
					{
						break;
					}
					if ((flag && b == col1[i]) || (flag2 && byteValue == col2[i]))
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
			for (int i = 0; i < count; i++)
			{
				if (this._cancelled)
				{
					break;
				}
				res[i] = (char)(col1[i] / col2[i]);
			}
		}
	}

}

#pragma warning restore 1591
