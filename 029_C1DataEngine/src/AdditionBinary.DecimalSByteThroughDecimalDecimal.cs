/*
 * Adds a decimal left column to a right column of type sbyte, byte, char, double, float or
 * decimal, element by element, and writes the sums into a result array of the requested element
 * type. Each Op overload walks the first count rows of the two input arrays in step and stores one
 * value per row in res. When the inherited _allowNull flag is set, an overload first reads the
 * AllowNull flags and NullValue sentinels from _columns[0], _columns[1] and _resultColumn. It then
 * writes the result sentinel for any row where either operand equals its column's sentinel.
 * Otherwise the decimal operand is converted to the right operand's type (or kept as decimal when
 * both are decimal), added, and the sum is converted to the result type.
 */
namespace C1.DataEngine
{
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Sums into double. The decimal value is first narrowed by an explicit sbyte conversion,
		/// which drops the fraction toward zero and throws OverflowException outside -128..127. The
		/// two sbytes are then added as int and widened to double. Example: 3.7m and -5 give
		/// (sbyte)3 + -5 = -2, stored as -2.0.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			// When nulls are not allowed, the else branch skips every sentinel read and comparison
			// and computes all rows.
			if (_allowNull)
			{
				// _columns[0] describes col1 and _columns[1] describes col2. The flags and
				// sentinels are read once before the loop, not per row.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// For a column without nulls the sentinel is just a placeholder 0. The && in the
				// row test short-circuits, so the 0 is never compared, and a real 0 value is not
				// treated as null.
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				// The result sentinel is read even when neither input allows nulls; it is only
				// written to rows matched by an input sentinel.
				double resNullValue = _resultColumn.NullValue.doubleValue;
				// Only the first count rows are touched. Each array must hold at least count
				// elements or the indexer throws IndexOutOfRangeException, and a count of zero or
				// less leaves res unchanged.
				for (int n = 0; n < count; n++)
				{
					// A row is null when either operand equals its own column's sentinel. Example:
					// with nullValue2 = -1, a row where col2 is -1 gets resNullValue whatever col1
					// holds. Matched rows skip the conversion, so an out-of-range sentinel in col1
					// does not throw here.
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)col1[n] + col2[n];
				}
			}
			else
			{
				// Without nulls every row is converted and added, including rows that hold
				// sentinel values, so any col1 value outside the sbyte range throws
				// OverflowException here.
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// Same steps as the double overload, but the int sum is converted implicitly to float.
		/// Sums of two sbytes lie within -256..254, so float holds them exactly.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The decimal operand is still truncated through sbyte before adding, so its fraction is
		/// lost even though the result is decimal. Example: 12.9m plus 3 yields (sbyte)12 + 3 =
		/// 15m.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// Byte right operand into long. col1 is converted to byte, dropping the fraction and
		/// throwing OverflowException outside 0..255. Both bytes then add as int and widen to long.
		/// Example: 250.4m and 10 give 250 + 10 = 260.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int n = 0; n < count; n++)
				{
					// Each sentinel is compared in its operand's own type before any conversion,
					// so a byte sentinel matches col2 exactly as stored.
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The sum of two bytes lies within 0..510, which always fits in int. The byte conversion
		/// of col1 is therefore the only step that can throw.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The explicit short cast never changes the value, because byte-plus-byte sums of 0..510
		/// fit in short.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (short)((byte)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (short)((byte)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The sum is narrowed to sbyte. Sums above 127 do not fit: in an unchecked context 200 +
		/// 100 = 300 keeps its low 8 bits and becomes 44, while a checked context throws
		/// OverflowException.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)((byte)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)((byte)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// Sums up to 255 are stored unchanged. In an unchecked context larger sums keep their low
		/// 8 bits, so 200 + 100 = 300 becomes 44.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)((byte)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)((byte)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The int sum becomes the UTF-16 code unit with that number, so 65m + 1 gives 'B'. Sums
		/// stay within 0..510, so the char cast keeps the value.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)((byte)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)((byte)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The byte sum is widened to double, which is exact for every possible sum from 0 to 510.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The byte sum is widened to float, which is exact for sums from 0 to 510.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// col1 loses its fraction through the byte conversion even though res is decimal. Example:
		/// 7.9m + 2 gives 9m.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// Char right operand. col1 is converted to char, truncating the fraction and throwing
		/// OverflowException outside 0..65535. The two chars add as int. Example: 65m and 'a' (97)
		/// give 162.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The sum of two chars is at most 131070, which always fits in int.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The short cast keeps the value only for sums up to 32767. In an unchecked context larger
		/// sums wrap, so 40000 becomes -25536.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (short)((char)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (short)((char)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// Sums of 0..127 survive the sbyte cast. In an unchecked context 'A' + 'A' = 130 becomes
		/// -126.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)((char)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)((char)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// In an unchecked context sums above 255 keep only their low 8 bits. Example: 200m + 'd'
		/// (100) = 300 becomes 44.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)((char)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)((char)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The int sum is narrowed back to char. In an unchecked context sums above 65535 wrap, so
		/// 65535m plus a char of value 1 gives the code unit 0.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)((char)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)((char)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The sum of two chars, at most 131070, is widened exactly to double.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The char sum, at most 131070, is widened to float. This is exact, since it stays well
		/// below 2^24.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The fraction of col1 is dropped by the char conversion. Example: 66.5m + 'A' (65) gives
		/// 131m.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char)0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// Double right operand. col1 is converted to double, which can round decimals with more
		/// significant digits than double holds. The double sum is then narrowed to long, dropping
		/// the fraction toward zero. Example: 2.5m + 0.75 = 3.25, stored as 3. In an unchecked
		/// context a NaN or out-of-range sum gives an unspecified value instead of an exception.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int n = 0; n < count; n++)
				{
					// The decimal sentinel is compared as decimal and the double sentinel as
					// double, so each operand is checked before the conversion to double.
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (long)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (long)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// Works like the long overload but targets int. Truncation goes toward zero, so 0m + -1.9
		/// gives -1.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (int)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (int)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The double-to-short cast truncates toward zero. Example: 100.6m + 0.5 = 101.1 gives 101.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (short)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (short)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero into sbyte. In an unchecked context, sums
		/// outside -128..127 give unspecified values.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The double sum is truncated toward zero into byte, so 254.5m + 1.2 = 255.7 gives 255.
		/// Negative or larger sums are unspecified in an unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The double sum is truncated to a char code unit. Example: 65.9m + 0.0 gives 'A'.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The only conversion is col1 to double, and the sum is stored as is. Example: 0.1m + 0.2
		/// gives the double 0.30000000000000004.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (double)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (double)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The sum is computed in double and rounded to float once, on the cast.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (float)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (float)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The value makes a round trip through double. col1 can lose precision before the
		/// addition, and the conversion back to decimal throws OverflowException when the sum is
		/// NaN, infinite or beyond decimal's range. Example: 1.5m + 2.25 gives 3.75m.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int n = 0; n < count; n++)
				{
					// Null rows skip the conversion back to decimal, so a NaN sentinel in the
					// result column never reaches it. Only computed rows can throw.
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (decimal)((double)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (decimal)((double)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// Float right operand. col1 is converted to float, which holds about 7 significant digits,
		/// and the addition is typed float before the long conversion. Example: 16777217m becomes
		/// 16777216f, so adding 0f stores 16777216.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (long)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (long)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero. Example: 1.25m + 1.5f = 2.75f gives 2.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (int)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (int)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into short. Example: -3.5m + 0.25f = -3.25f gives
		/// -3.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (short)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (short)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into sbyte. In an unchecked context, sums outside
		/// -128..127 give unspecified values.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (sbyte)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (sbyte)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The float sum is truncated toward zero into byte. Example: 10.5m + 0.75f = 11.25f gives
		/// 11.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (byte)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (byte)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The float sum is truncated into a char code unit. Example: 97m + 1.5f = 98.5f gives 'b'.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				char resNullValue = _resultColumn.NullValue.charValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (char)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (char)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The addition expression is typed float, and only its result is widened to double. res
		/// therefore holds a value that came from a float, not a double sum of the two inputs.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (float)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (float)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// Both operands are added as float. Example: 0.5m + 0.25f gives 0.75f.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (float)col1[n] + col2[n];
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (float)col1[n] + col2[n];
			}
		}

		/// <summary>
		/// The float sum is converted to decimal, which throws OverflowException for NaN,
		/// infinities or values beyond decimal's range. Example: 2m + 0.5f gives 2.5m.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (decimal)((float)col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (decimal)((float)col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// Both operands are decimal, so the addition is decimal arithmetic and throws
		/// OverflowException if the sum exceeds decimal's range. The explicit long conversion
		/// truncates toward zero and throws OverflowException outside the long range. Example: 1.6m
		/// + 2.7m = 4.3m gives 4.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// Both sentinels are decimals, and each is compared only with its own column.
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (long)(col1[n] + col2[n]);
				}
			}
			else
			{
				for (int n = 0; n < count; n++)
						res[n] = (long)(col1[n] + col2[n]);
			}
		}

		/// <summary>
		/// The decimal sum is truncated toward zero into int, so -2.5m + 0.4m = -2.1m gives -2.
		/// Sums outside the int range throw OverflowException from the conversion.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				decimal nullValue1 = allowNull1 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;
				for (int n = 0; n < count; n++)
				{
					if (allowNull1 && nullValue1 == col1[n] || allowNull2 && nullValue2 == col2[n])
						res[n] = resNullValue;
					else
						res[n] = (int)(col1[n] + col2[n]);
				}
			}
			else
			{
				// Without nulls the conversion runs on every row, so a single out-of-range sum
				// stops the loop with an exception. Rows already written keep their values.
				for (int n = 0; n < count; n++)
						res[n] = (int)(col1[n] + col2[n]);
			}
		}
	}
}
