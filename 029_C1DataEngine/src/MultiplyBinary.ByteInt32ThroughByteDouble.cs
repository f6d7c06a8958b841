/*
 * Element-wise multiplication kernels in which the left operand is a byte column and the right
 * operand is an Int32, Int16, SByte, Byte, Char or Double column, each writing into a result array
 * of a fixed numeric type. Every Op overload fills res[0..count) with col1[i] * col2[i], and the
 * static types of the three arrays at the call site choose which overload runs. Nulls are
 * represented by sentinel values rather than a separate flag: when _allowNull is set, each input
 * column that allows nulls supplies a NullValue, and a row whose operand equals that sentinel
 * receives the result column's NullValue instead of a product. The sentinels are read once before
 * the loop, so the per-row work touches only the three arrays. All three arrays must hold at least
 * count elements, or indexing throws IndexOutOfRangeException.
 */
using System;

namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class MultiplyBinary : BinaryOperation
	{
		#region Multiply

		/// <summary>
		/// Byte times Int32 into decimal: casting col1[i] to decimal first makes the multiply
		/// decimal arithmetic, so 255 * Int32.MinValue = -547,608,330,240 is stored exactly rather
		/// than wrapping in 32 bits.
		/// </summary>
		internal override void Op(byte[] col1, Int32[] col2, decimal[] res, int count)
		{
			// _allowNull picks the sentinel-checking loop; when it is false the second loop
			// multiplies every row with no comparisons, so a value equal to a sentinel is treated
			// like any other number.
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				// A column that disallows nulls gets 0 here, but that 0 is never compared: the
				// nullCol1 and nullCol2 flags short-circuit the test below, so a genuine 0 in such
				// a column is still multiplied.
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				int nullInt2 = nullCol2 ? _columns[1].NullValue.intValue : 0;
				// The result sentinel is read even when neither input allows nulls; in that case
				// the test below is always false and nullRes is never written.
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					// A row becomes null if either operand matches its own column's sentinel. For
					// example, col1[i] = 5 with col2[i] equal to the Int32 sentinel writes
					// nullRes, not five times the sentinel.
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullInt2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Byte times Int16 into Int64. The cast applies to col1[i] only, and col2[i] is then
		/// widened to match, so the multiply is 64-bit. The extreme product, 255 * -32768 =
		/// -8,355,840, fits easily, so every result is exact.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The Int16 sentinel is compared as a short. A column that disallows nulls gets 0,
				// which is never consulted because nullCol2 is false.
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				// Non-null path. It gives the same result as the else branch above, without the
				// per-row sentinel tests.
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int32. Both operands promote to int, and products stay within
		/// -8,355,840..8,354,145, so no value wraps.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int16. The product is formed in int and then narrowed by the (short) cast. In an
		/// unchecked context only the low 16 bits survive, so 200 * 300 = 60000 becomes -5536,
		/// while 100 * -300 = -30000 is kept.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					// The narrowing cast applies only to computed products; nullRes is already a
					// short and is stored as is.
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into SByte. The int product keeps only its low 8 bits, read as signed: 200 * 2 = 400
		/// becomes -112, while 10 * -3 = -30 is unchanged.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Byte. The product is reduced modulo 256: 200 * 2 = 400 becomes 144, and a negative
		/// product such as 5 * -1 = -5 becomes 251.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Char. The int product keeps its low 16 bits as an unsigned code unit, so 100 * 200
		/// = 20000 is kept, while 3 * -1 = -3 becomes 65533.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Double. Every byte-by-short product is an integer far below 2^53, so converting
		/// col1[i] to double and multiplying loses nothing.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (double)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Single. The multiply runs in float after col1[i] is converted. Magnitudes up to
		/// 8,355,840 are below 2^24 = 16,777,216, so each product is represented exactly.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (float)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into decimal. The decimal cast on col1[i] makes the multiply decimal arithmetic, and
		/// every result is exact.
		/// </summary>
		internal override void Op(byte[] col1, Int16[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nullShort2 = nullCol2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullShort2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Byte times SByte into Int64. Products range from 255 * -128 = -32,640 to 255 * 127 =
		/// 32,385.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The SByte sentinel is compared at signed 8-bit width, so a sentinel such as -128
				// matches only a stored -128.
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int32. The cast on col1[i] already yields int, the type both operands promote to,
		/// so results are exact.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int16. Byte-by-sbyte products, -32,640..32,385, all lie inside the short range
		/// -32,768..32,767, so the (short) cast never alters a value here.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into SByte, low 8 bits as signed: 20 * 10 = 200 becomes -56, and 1 * -128 stays -128.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Byte, modulo 256: 2 * -1 = -2 becomes 254, and 255 * 127 = 32,385 becomes 129.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Char. Positive products, at most 32,385, are kept; negative ones wrap to the top of
		/// the range, so 1 * -128 becomes 65408.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Double. Products within -32,640..32,385 convert exactly.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (double)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Single. Every product is well below 2^24, so float holds it exactly.
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (float)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into decimal, computed in decimal after casting col1[i].
		/// </summary>
		internal override void Op(byte[] col1, SByte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nullSbyte2 = nullCol2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullSbyte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Byte times Byte into Int64. Both operands are unsigned, so products run from 0 to 255 *
		/// 255 = 65,025.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				// Both sentinels are bytes, and each is checked only against its own column. A
				// value equal to column 0's sentinel in column 1 is therefore multiplied normally.
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					// Example: with column 0's sentinel 0 and nullCol1 true, the row col1 = 0,
					// col2 = 7 yields nullRes rather than 0.
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int32. The maximum of 65,025 fits, so nothing wraps.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int16. Products above 32,767 wrap, so 200 * 200 = 40000 becomes -25536.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into SByte, low 8 bits as signed: 16 * 8 = 128 becomes -128.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Byte, modulo 256: 16 * 16 = 256 becomes 0, and 15 * 17 = 255 is kept.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Char. The maximum product, 65,025, is below 65,536, so every value is kept
		/// unchanged.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Double. All products up to 65,025 convert exactly.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (double)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Single. Exact, since 65,025 is far below 2^24.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (float)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into decimal. Exact decimal multiply.
		/// </summary>
		internal override void Op(byte[] col1, Byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nullByte2 = nullCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullByte2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Byte times Char into Int64. The char operand is used as its unsigned 16-bit code, so
		/// products run from 0 to 255 * 65535 = 16,711,425.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The Char sentinel is compared by code unit. A column that disallows nulls gets
				// 0, which is never compared.
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int32. The maximum of 16,711,425 fits, so results are exact.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Int16, low 16 bits as signed: 1 * 40000 becomes -25536, and 3 * 'A' (65) = 195 is
		/// kept.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into SByte: 2 * 'A' = 130 becomes -126.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Byte, modulo 256: 3 * 'A' = 195 is kept, while 4 * 'A' = 260 becomes 4.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Char. The int product is cut to 16 bits, so 255 * 65535 = 16,711,425 becomes 65281,
		/// and 2 * 'A' = 130 is kept.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Double. Products up to 16,711,425 convert exactly.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (double)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into Single. 16,711,425 is just below 2^24 = 16,777,216, so even the largest
		/// byte-by-char product is exact in float.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (float)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Into decimal. Exact decimal multiply.
		/// </summary>
		internal override void Op(byte[] col1, Char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nullChar2 = nullCol2 ? _columns[1].NullValue.charValue : (char)0;
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullChar2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (decimal)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// Byte times Double into Int64. Here the cast wraps the whole product, which is computed
		/// in double and then truncated toward zero: 3 * 2.5 = 7.5 becomes 7, and 3 * -2.5 = -7.5
		/// becomes -7.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The Double sentinel is matched with ==, so only an exactly equal double counts
				// as null. A column that disallows nulls gets 0.0, which is never compared.
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					// Rows that are not null go through the double-to-long conversion below. Null
					// rows receive nullRes directly and are not converted.
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Int32. The same double product is truncated toward zero: 4 * 1.9 = 7.6 becomes 7.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Int16. The product is formed in double and its fractional part dropped: 4 * 1.75 =
		/// 7.0 becomes 7, and 5 * -0.5 = -2.5 becomes -2.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into SByte. The double product is truncated toward zero: 3 * -1.5 = -4.5 becomes -4.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, SByte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Byte. The fractional part is discarded, so 2 * 0.4 = 0.8 becomes 0 and 10 * 2.55
		/// (about 25.5) becomes 25.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, Byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Into Char. The double product is truncated to a code unit, so 10 * 6.55 (about 65.5)
		/// becomes 65.
		/// </summary>
		internal override void Op(byte[] col1, Double[] col2, Char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullCol1 = _columns[0].AllowNull;
				bool nullCol2 = _columns[1].AllowNull;
				byte nullNum1 = nullCol1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nullDouble2 = nullCol2 ? _columns[1].NullValue.doubleValue : 0.0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((nullCol1 && nullNum1 == col1[i]) || (nullCol2 && nullDouble2 == col2[i]))
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
	}
}
