/*
 * Divides a column of signed 8-bit values, element by element, by a second column of Int16, SByte,
 * Byte or Char values, and stores each quotient in a result array of the requested numeric type.
 * Every overload follows the same path. When skipNull is set, it reads both operands' null
 * sentinels and the result's null sentinel once, then writes the result sentinel wherever either
 * input equals its operand's sentinel; otherwise it divides every element. Each loop reads the
 * shared stopPending flag before each element, so a batch can end partway through. Every quotient
 * is computed as Int32 division before it is converted to the result type.
 */
using System;
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
	/// <summary>
	/// Overrides BinaryOperation's typed Op methods. The compiler picks an overload from the exact
	/// element types of col1, col2 and res, so each pairing of divisor type and result type has its
	/// own loop with its own conversion.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Fills res[0..count) with col1[i] / col2[i] narrowed to Int16. All three arrays must hold
		/// at least count elements or indexing throws. A count of zero or less writes nothing.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Int16[] res, Int32 count)
		{
			// With skipNull false, the sentinel checks are skipped entirely and the loop at the
			// bottom divides every element, including values that would otherwise count as null.
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				// When an operand does not allow nulls, its sentinel is set to zero but never
				// compared, because the && in the test short-circuits on the false flag.
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				// The result sentinel is read once before the loop rather than once per element.
				Int16 int16Value = base.result.NullValue.Int16Value;
				Int32 i = 0;
				// stopPending is checked before every element. Once it is true the method returns,
				// and res entries from that index onward keep whatever they held before.
				while (i < count && !this.stopPending)
				{
					// An element counts as null if either side matches its own operand's sentinel;
					// the SByte and Int16 values are both promoted to Int32 for the comparison. If
					// operand 1 allows nulls and its sentinel is zero, zero divisors take this
					// branch and are never divided.
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = int16Value;
					}
					else
					{
						// Both operands are promoted to Int32, so the division truncates toward
						// zero: -7 / 2 gives -3. A zero divisor that reaches this branch throws
						// DivideByZeroException. The quotient's magnitude is at most 128 (for -128
						// / -1), so the Int16 cast never changes it.
						res[i] = (Int16)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			// This path has no null tests but uses the same arithmetic and the same early exit on
			// stopPending.
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int16)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Same loop as the Int16 overload, but it narrows each quotient to SByte.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, SByte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				SByte sbyteValue = base.result.NullValue.SByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						// In an unchecked context, the SByte cast wraps the one quotient that
						// falls outside -128..127: -128 / -1 is 128 in Int32 and is stored as
						// -128.
						res[i] = (SByte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (SByte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows each quotient to Byte. In an unchecked context negative quotients wrap: -7 / 2
		/// is -3, which is stored as 253.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Byte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				Byte byteValue = base.result.NullValue.ByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (Byte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Byte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows each quotient to a Char code unit. 10 / 2 stores U+0005, and in an unchecked
		/// context -3 wraps to code unit 65533.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Char[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				Char charValue = base.result.NullValue.CharValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (Char)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Char)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Stores the quotient as Double, but the division itself is done in Int32 first.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Double[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				Double doubleValue = base.result.NullValue.doubleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// The integer quotient is truncated before it is widened, so 7 / 2 stores
						// 3.0 rather than 3.5. A zero divisor still throws instead of producing
						// infinity.
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stores the truncated Int32 quotient as Single. For example, -7 / 2 stores -3, and a zero
		/// divisor throws because the division is integral.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Single[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				Single singleValue = base.result.NullValue.singleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Converts the truncated Int32 quotient to Decimal, which is exact for this range: 7 / 2
		/// stores 3m.
		/// </summary>
		internal override void Op(SByte[] col1, Int16[] col2, Decimal[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Int16 num = allowNull2 ? base.operand[1].NullValue.Int16Value : ((Int16)0);
				Decimal decimalValue = base.result.NullValue.decimalValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && num == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Decimal)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Divides SByte by SByte and widens each quotient to Int64 implicitly. -128 / -1 is stored
		/// exactly as 128 because the division happens in Int32.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Int64[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				// The divisor's sentinel is now an SByte, read from the SByteValue of operand 1's
				// null value.
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Int64 int64Value = base.result.NullValue.int64Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = int64Value;
					}
					else
					{
						res[i] = col1[i] / (Int32)col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / (Int32)col2[j];
			}
		}

		/// <summary>
		/// The explicit Int32 casts match the promotion C# already applies to SByte operands.
		/// Results lie in -128..128, and a zero divisor throws.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Int32[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Int32 int32Value = base.result.NullValue.int32Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = int32Value;
					}
					else
					{
						res[i] = (Int32)col1[i] / (Int32)col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int32)col1[j] / (Int32)col2[j];
			}
		}

		/// <summary>
		/// Narrows the SByte-by-SByte quotient to Int16. The range -128..128 always fits, so no
		/// value changes.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Int16[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Int16 int16Value = base.result.NullValue.Int16Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = int16Value;
					}
					else
					{
						res[i] = (Int16)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int16)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to SByte. Every quotient fits except -128 / -1, which is 128 and, in an
		/// unchecked context, wraps to -128.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, SByte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				SByte sbyteValue = base.result.NullValue.SByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (SByte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (SByte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to Byte, so negative quotients wrap in an unchecked context. For example, -100 /
		/// 3 is -33, which is stored as 223.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Byte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = base.result.NullValue.ByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (Byte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Byte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to Char. Non-negative quotients map to code units 0..127, while negative ones
		/// wrap to high code units in an unchecked context.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Char[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Char charValue = base.result.NullValue.CharValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (Char)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Char)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Stores the truncated Int32 quotient as Double: 5 / 2 stores 2.0, and -5 / 2 stores -2.0.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Double[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Double doubleValue = base.result.NullValue.doubleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stores the truncated Int32 quotient as Single, with the same truncation and zero-divisor
		/// behaviour as the Double overload.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Single[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Single singleValue = base.result.NullValue.singleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Converts the truncated quotient to Decimal: -9 / 4 is -2, which is stored as -2m.
		/// </summary>
		internal override void Op(SByte[] col1, SByte[] col2, Decimal[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				SByte sbyte2 = allowNull2 ? base.operand[1].NullValue.SByteValue : ((SByte)0);
				Decimal decimalValue = base.result.NullValue.decimalValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && sbyte2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Decimal)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// The divisor column is Byte (0..255), so quotients lie in -128..127. They are widened to
		/// Int64 with no loss.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Int64[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				// The Byte sentinel for operand 1 is compared against each Byte divisor. A
				// sentinel of 0 would route zero divisors to the null branch.
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Int64 int64Value = base.result.NullValue.int64Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = int64Value;
					}
					else
					{
						res[i] = col1[i] / (Int32)col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / (Int32)col2[j];
			}
		}

		/// <summary>
		/// Divides SByte by Byte in Int32. For example, -128 / 255 truncates to 0, and a zero
		/// divisor throws.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Int32[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Int32 int32Value = base.result.NullValue.int32Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = int32Value;
					}
					else
					{
						res[i] = (Int32)col1[i] / (Int32)col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int32)col1[j] / (Int32)col2[j];
			}
		}

		/// <summary>
		/// Narrows to Int16. The quotient range -128..127 always fits.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Int16[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Int16 int16Value = base.result.NullValue.Int16Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = int16Value;
					}
					else
					{
						res[i] = (Int16)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int16)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// With an unsigned divisor the quotient stays within -128..127, so the SByte cast never
		/// changes the value.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, SByte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				SByte sbyteValue = base.result.NullValue.SByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (SByte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (SByte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to Byte, so negatives wrap in an unchecked context. -1 / 1 stores 255, while -1
		/// / 2 truncates to 0 and stores 0.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Byte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				// The result sentinel is held in a separate variable because byteValue already
				// holds operand 1's sentinel.
				Byte byteValue2 = base.result.NullValue.ByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = byteValue2;
					}
					else
					{
						res[i] = (Byte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Byte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows the SByte-by-Byte quotient to a Char code unit. 100 / 10 stores U+000A.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Char[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Char charValue = base.result.NullValue.CharValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (Char)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Char)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Divides in Int32 before widening, so 100 / 200 stores 0.0, not 0.5.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Double[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Double doubleValue = base.result.NullValue.doubleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Stores the truncated quotient as Single. For example, -100 / 3 stores -33.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Single[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Single singleValue = base.result.NullValue.singleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = singleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Converts the truncated quotient to Decimal exactly. 127 / 2 stores 63m.
		/// </summary>
		internal override void Op(SByte[] col1, Byte[] col2, Decimal[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Byte byteValue = allowNull2 ? base.operand[1].NullValue.ByteValue : ((Byte)0);
				Decimal decimalValue = base.result.NullValue.decimalValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && byteValue == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (Decimal)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Decimal)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// The divisor column is Char, and each code unit is promoted to Int32. For example, 100 /
		/// 'A' (65) gives 1, which is widened to Int64.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Int64[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				// Without nulls on operand 1 the sentinel defaults to '\0', but it is never
				// compared because of the short-circuit on allowNull2.
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				Int64 int64Value = base.result.NullValue.int64Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = int64Value;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Divides SByte by a Char code unit in Int32 and stores the quotient directly. A '\0'
		/// divisor throws unless it matches operand 1's null sentinel.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Int32[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				Int32 int32Value = base.result.NullValue.int32Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = int32Value;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}

		/// <summary>
		/// Char divisors range up to 65535, so quotients lie in -128..127 and the Int16 cast never
		/// changes them.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Int16[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				Int16 int16Value = base.result.NullValue.Int16Value;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = int16Value;
					}
					else
					{
						res[i] = (Int16)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Int16)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Quotients lie within -128..127, so narrowing to SByte keeps every value.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, SByte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				SByte sbyteValue = base.result.NullValue.SByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (SByte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (SByte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to Byte, so negative quotients wrap in an unchecked context. -50 / 'A' truncates
		/// to 0, while -100 / 'A' is -1 and is stored as 255.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Byte[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				Byte byteValue = base.result.NullValue.ByteValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (Byte)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Byte)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Narrows to a Char code unit. The result sentinel is held separately from charValue,
		/// which holds operand 1's Char sentinel.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Char[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				// Both sentinels are Char values, so each gets its own local: one for comparing
				// divisors and one for writing results.
				Char charValue2 = base.result.NullValue.CharValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = charValue2;
					}
					else
					{
						res[i] = (Char)(col1[i] / (Int32)col2[i]);
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = (Char)(col1[j] / (Int32)col2[j]);
			}
		}

		/// <summary>
		/// Divides by the Char code unit in Int32 before widening to Double, so 100 / 'A' stores
		/// 1.0 rather than about 1.54.
		/// </summary>
		internal override void Op(SByte[] col1, Char[] col2, Double[] res, Int32 count)
		{
			if (this.skipNull)
			{
				Boolean allowNull = base.operand[0].AllowNull;
				Boolean allowNull2 = base.operand[1].AllowNull;
				SByte sbyte1 = allowNull ? base.operand[0].NullValue.SByteValue : ((SByte)0);
				Char charValue = allowNull2 ? base.operand[1].NullValue.CharValue : '\0';
				Double doubleValue = base.result.NullValue.doubleValue;
				Int32 i = 0;
				while (i < count && !this.stopPending)
				{
					if ((allowNull && sbyte1 == col1[i]) || (allowNull2 && charValue == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
					i++;
				}
				return;
			}
			for (Int32 j = 0; j < count && !this.stopPending; j++)
			{
				res[j] = col1[j] / col2[j];
			}
		}
	}
}
