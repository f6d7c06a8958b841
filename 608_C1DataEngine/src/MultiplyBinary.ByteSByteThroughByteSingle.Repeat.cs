/*
 * Multiplies two column arrays element by element into a result array, with one overload for each
 * combination of operand and result types. Here the first operand is always byte and the second is
 * sbyte, byte, char, double or float. Each overload reads the shared state _allowNull, _columns,
 * _resultColumn and _cancelled. When nulls are allowed, a row whose input equals its column's null
 * sentinel gets the result column's sentinel instead of a product. Integer operands are promoted
 * to int before multiplying, so narrowing casts wrap, while floating products are truncated toward
 * zero for integer results.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class MultiplyBinary : BinaryOperation
	{

	#region byte[]
		/// <summary>
		/// Writes col1[i] * col2[i] into res[i] for i from 0 to count - 1, so every array needs at
		/// least count elements, and a count of zero or less writes nothing. If _cancelled turns
		/// true during the run, the loop stops and the remaining entries of res keep whatever they
		/// held before.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			// With _allowNull false the sentinel tests are skipped entirely, and any input value,
			// including one equal to a column's sentinel, is multiplied as ordinary data.
			if (_allowNull)
			{
				// Each operand column allows null independently, so the loop may test either
				// operand, both or neither; with both flags false it still computes every product.
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				// Sentinels are read once here rather than per row. A column that does not allow
				// null gets zero, but that zero is never compared because the && test
				// short-circuits on the false flag.
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row counts as null when either operand holds its column's sentinel, and
					// the other operand's value is then ignored.
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// byte and sbyte both promote to int, so the product lies between 255 *
						// -128 = -32640 and 255 * 127 = 32385, and in an unchecked context the
						// cast keeps only the low 8 bits. For example, 200 * -3 = -600 has low
						// byte 0xA8 and is stored as -88.
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				// Returning here keeps the unguarded loop below from overwriting the sentinels
				// just written.
				return;
			}
			// Same product and truncation as the null-aware branch, but with no per-row sentinel
			// comparison.
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The result column's sentinel is read as a byte here, and narrowing works as in the sbyte
		/// overload but unsigned.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Keeps the low 8 bits as an unsigned value: 200 * -3 = -600 stores 168,
						// while 2 * 100 = 200 is stored unchanged.
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Casting a negative int to char wraps modulo 65536, so 200 * -3 = -600
						// stores char code 64936, while non-negative products up to 32385 keep
						// their value.
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The int product converts implicitly to double with no loss, because its
						// magnitude never exceeds 32640.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The int product converts implicitly to float and stays exact, because
						// every value from -32640 to 32385 is below 2^24 in magnitude.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = (nc2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The conversion from int to decimal is exact; for example, 255 * -128
						// gives -32640m.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Both operands are byte, so every product is non-negative and at most 255 * 255 = 65025.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The int product widens implicitly to long, so no value is lost.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// No overflow is possible, because 65025 is far below int.MaxValue.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The cast keeps the low 16 bits: 255 * 255 = 65025 becomes 65025 - 65536
						// = -511, while products up to 32767 are unchanged.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 20 * 20 = 400 has low byte 144, which as sbyte reads -112. Products up
						// to 127 pass through unchanged.
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 20 * 20 = 400 keeps its low 8 bits and is stored as 144. Products up to
						// 255 are exact.
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Products of two bytes never exceed 65025, which is below 65536, so this
						// char cast never wraps.
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Every value from 0 to 65025 converts to double exactly.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 65025 is below 2^24, so each product is exactly representable in float.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = (nc2) ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The int-to-decimal conversion is exact for the whole 0 to 65025 range.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The char operand takes part as its numeric code, promoted to int, and its null sentinel
		/// is compared as a char.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The largest product is 255 * 65535 = 16711425, which fits in int and
						// then widens to long.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The product cannot overflow int, since it is at most 16711425.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The cast keeps the low 16 bits: 2 * 40000 = 80000 becomes 80000 - 65536
						// = 14464.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 3 * 100 = 300 keeps its low byte 44, which is within sbyte range and is
						// stored as 44.
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 3 * 100 = 300 is stored as 300 - 256 = 44.
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The char cast wraps modulo 65536, so 2 * 40000 = 80000 stores char code
						// 14464.
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Every product up to 16711425 converts to double exactly.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 16711425 is below 2^24 = 16777216, so every product is exact in float.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = (nc2) ? _columns[1].NullValue.charValue : (char)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The conversion from int to decimal is exact across the full product
						// range.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// With a double second operand, the byte converts to double and the whole product is a
		/// double.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				// The sentinel test uses plain == on double, so a value that differs from the
				// sentinel only by rounding is multiplied rather than treated as null.
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The cast truncates toward zero: 3 * 2.7 gives about 8.1 and stores 8,
						// while 3 * -2.7 stores -8.
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Truncation is toward zero as in the long overload. Unlike the integer
						// overloads, a product outside the int range does not wrap, because C#
						// gives such a double-to-int conversion an unspecified result in an
						// unchecked context.
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The product is truncated toward zero before narrowing, so 10 * 1.5
						// stores 15 and 10 * -1.55 stores -15.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 100 * -1.25 = -125 is within sbyte range and is stored as -125.
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// 4 * 2.75 = 11 is stored as 11, and a fractional product such as 4 * 2.6
						// = 10.4 is stored as 10.
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The truncated product becomes a char code, so 10 * 6.5 = 65 stores code
						// 65.
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// No cast is needed here, because the double product goes straight into
						// the double result.
						res[i] = col1[i] * col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = col1[i] * col2[i];
			}
		}

		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The double product is rounded to the nearest float, and magnitudes
						// beyond float range become infinity.
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = (nc2) ? _columns[1].NullValue.doubleValue : (double)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Converting a double to decimal throws OverflowException for NaN,
						// infinity or a magnitude beyond decimal range. That exception ends the
						// loop and leaves the later rows unwritten.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// With a float second operand, the byte converts to float and the product is typed as
		/// float.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				float nv2 = (nc2) ? _columns[1].NullValue.floatValue : (float)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// The cast truncates toward zero, so 255 * 0.5f = 127.5 stores 127.
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = (_columns[1].AllowNull);
				byte nv1 = (nc1) ? _columns[0].NullValue.byteValue : (byte)0;
				float nv2 = (nc2) ? _columns[1].NullValue.floatValue : (float)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nc1 && nv1 == col1[i]) || (nc2 && nv2 == col2[i]))
					{
						res[i] = nvr;
					}
					else
					{
						// Truncation toward zero maps 255 * -0.5f = -127.5 to -127 rather than
						// -128.
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)(col1[i] * col2[i]);
			}
		}

		#endregion

	}
}
