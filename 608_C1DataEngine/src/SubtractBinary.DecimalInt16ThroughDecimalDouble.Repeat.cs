/*
 * Computes row-by-row differences col1[i] - col2[i] where the first column is decimal and the
 * second is Int16, SByte, Byte, Char or Double, writing each difference into a result array of a
 * chosen numeric or char type. Each overload converts the decimal to the second operand's type,
 * subtracts, then casts the difference to the result type. When _allowNull is set, a row where
 * either nullable operand equals its column's NullValue marker gets the result column's marker
 * instead. Every loop checks _cancelled before each row and stops at once, leaving later slots of
 * res unwritten. _columns, _resultColumn, _allowNull and _cancelled are inherited, not declared
 * here.
 */
using System;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// col1[i] is cast to Int16 first, which drops its fraction toward zero and throws
		/// OverflowException outside -32768..32767. The two shorts are promoted to int and
		/// subtracted, and that int converts exactly to float because it lies within ±65535. For
		/// example, 7.8m and 3 give 7 - 3 = 4f.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				// The flags and markers are read once before the loop rather than on every row.
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				// For a non-nullable column the zero default is never compared, because the && in
				// the row test short-circuits on the false AllowNull flag.
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = c2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				float resNV = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so a row is null when either nullable operand
					// equals its marker. The decimal test uses col1's raw value before truncation,
					// so 3.5m does not match a marker of 3m even though both truncate to 3.
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int16)col1[i] - col2[i];
				}
			}
			else
			{
				// Without null handling every row up to count, or up to cancellation, gets a plain
				// difference. Values equal to a column's marker, zero included, are ordinary
				// operands here.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The int difference converts to decimal exactly, so the only loss is the fraction dropped
		/// from col1. For example, 2.9m minus 5 gives 2 - 5 = -3m, not -2.1m.
		/// </summary>
		internal override void Op(Decimal[] col1, Int16[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				short nv2 = c2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Decimal)((Int16)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((Int16)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// col1 is narrowed to sbyte, so any decimal outside -128..127 throws OverflowException
		/// even though a long could hold the result. For example, 200m throws, while 100.5m becomes
		/// 100. The int difference then widens implicitly to long.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resNV = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The difference of two sbytes lies within -255..255 and is stored as int without change.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resNV = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The explicit Int16 cast cannot lose information, because the sbyte difference stays
		/// within -255..255.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int16)((SByte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((SByte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference can leave sbyte range. In an unchecked context the cast keeps the low 8
		/// bits, so 100m minus -100 = 200 is stored as -56.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)((SByte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)((SByte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// In an unchecked context negative differences wrap: 3m minus 5 is -2, stored as 254.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)((SByte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)((SByte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int difference becomes a UTF-16 code unit. In an unchecked context a negative value
		/// wraps, so 1m minus 2 yields code unit 65535.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)((SByte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)((SByte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int difference converts exactly to double. Precision is lost only in the earlier
		/// decimal-to-sbyte truncation.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resNV = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Differences within -255..255 are exact in float.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resNV = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The result is always a whole number, because col1's fraction is dropped before
		/// subtracting.
		/// </summary>
		internal override void Op(Decimal[] col1, SByte[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				sbyte nv2 = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Decimal)((SByte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((SByte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// col1 is narrowed to byte, so negative decimals such as -1m throw OverflowException, and
		/// 255.99m becomes 255. Both bytes are promoted to int before subtracting, so 0m minus 255
		/// yields -255 rather than wrapping.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				// The byte marker is compared with col2[i] in byte, so only an exact match marks
				// the row as null.
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				long resNV = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The byte difference lies within -255..255 and is stored unchanged.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				int resNV = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// An Int16 holds every byte difference, so this cast is lossless.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int16)((Byte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// In an unchecked context the cast keeps the low 8 bits: 0m minus 200 = -200, stored as
		/// 56.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)((Byte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)((Byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The byte operands are subtracted as ints and then wrapped back. In an unchecked context
		/// 10m minus 20 = -10 is stored as 246.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)((Byte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)((Byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A negative difference becomes a high code unit when unchecked, for example -1 becomes
		/// 65535.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)((Byte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)((Byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is exact in double; the decimal's fraction was already removed by the
		/// byte cast.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				double resNV = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// Values within -255..255 convert to float without rounding.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				float resNV = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// For example, 12.7m minus 2 gives 12 - 2 = 10m.
		/// </summary>
		internal override void Op(Decimal[] col1, Byte[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				byte nv2 = c2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Decimal)((Byte)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((Byte)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// col1 is cast to char, which takes its integer part as a code unit; decimals below 0 or
		/// above 65535 throw OverflowException. Both chars promote to int, so 65m minus 'B' (66)
		/// gives -1 rather than wrapping.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				// char.MinValue is code unit 0, the char counterpart of the zero defaults used
				// elsewhere; it is never compared when the column is not nullable.
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				long resNV = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The char difference spans -65535..65535 and fits in int unchanged.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				int resNV = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The char difference is wider than Int16. In an unchecked context the low 16 bits are
		/// kept, so 0m minus 40000 gives -40000, stored as 25536.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int16)((Char)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Char)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits survive an unchecked cast, so most char differences change value
		/// here.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)((Char)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)((Char)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For example, 100m minus 'a' (97) = 3 stays 3, while 97m minus 'b' (98) = -1 becomes 255
		/// when unchecked.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)((Char)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)((Char)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int difference is cast back to a code unit. For example, 100m minus 'a' (97) gives
		/// code unit 3.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)((Char)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)((Char)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Differences within ±65535 are exact in double.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				double resNV = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// ±65535 lies well below 2^24, so float represents every char difference exactly.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				float resNV = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Char)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Char)col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The result is the exact integer difference as a decimal.
		/// </summary>
		internal override void Op(Decimal[] col1, Char[] col2, Decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				char nv2 = c2AllowNull ? _columns[1].NullValue.charValue : char.MinValue;
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Decimal)((Char)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Decimal)((Char)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Here col1 is widened to double instead of being narrowed to col2's type, so the
		/// subtraction keeps fractions and the Int64 cast truncates toward zero. For example, 5.9m
		/// minus 2.5 is 3.4, stored as 3, and -5.9m minus 0 is stored as -5. The decimal-to-double
		/// step rounds to the nearest double.
		/// </summary>
		internal override void Op(Decimal[] col1, Double[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				// Markers compare by double ==, so only equal values match, and a NaN marker
				// matches no row because NaN never equals itself.
				double nv2 = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				long resNV = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A NaN or out-of-range double cast to Int64 gives an unspecified value in an
					// unchecked context.
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int64)((Double)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)((Double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The double difference is truncated toward zero, so 10.25m minus 0.5 = 9.75 is stored as
		/// 9.
		/// </summary>
		internal override void Op(Decimal[] col1, Double[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				double nv2 = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				int resNV = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int32)((Double)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)((Double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The double is truncated toward zero into Int16. Differences outside -32768..32767 or NaN
		/// give an unspecified value in an unchecked context.
		/// </summary>
		internal override void Op(Decimal[] col1, Double[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				double nv2 = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Int16)((Double)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)((Double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Only differences within -128..127 survive the sbyte cast intact; for example, 1m minus
		/// 3.5 = -2.5 becomes -2.
		/// </summary>
		internal override void Op(Decimal[] col1, Double[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				double nv2 = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (SByte)((Double)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (SByte)((Double)col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncation toward zero keeps small negative fractions in range: 1.5m minus 2.0 = -0.5
		/// becomes 0, while -1.5 would fall outside byte.
		/// </summary>
		internal override void Op(Decimal[] col1, Double[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;
				decimal nv1 = c1AllowNull ? _columns[0].NullValue.decimalValue : 0;
				double nv2 = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (c1AllowNull && nv1 == col1[i] || c2AllowNull && nv2 == col2[i])
						res[i] = resNV;
					else
						res[i] = (Byte)((Double)col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Byte)((Double)col1[i] - col2[i]);
			}
		}
	}}
