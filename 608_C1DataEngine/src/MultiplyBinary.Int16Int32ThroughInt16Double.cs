using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Element-wise multiplication of two columns. Each Op overload serves one combination of left
	/// element type, right element type and result element type. col1 holds the values of
	/// _columns[0], col2 those of _columns[1], and res receives one value per row for rows 0 to
	/// count - 1. All three arrays must hold at least count elements, and a count of zero or less
	/// writes nothing. The arrays are used as given; no row outside that range is touched.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands promote to int before multiplying. The sbyte cast then keeps only the low
		/// 8 bits of that int, so in the default unchecked context a product outside -128..127
		/// wraps: 20 * 7 = 140 is stored as -116.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			// _allowNull governs the whole operation. When it is false, every row gets a product,
			// the result marker is never written, and the per-column flags and markers are not
			// read.
			if (_allowNull)
			{
				// The per-column flags are read once before the loop, so each row costs only array
				// reads and comparisons.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// A column that does not allow nulls gets 0 as a placeholder. The allowNull1 test
				// short-circuits before the comparison, so the placeholder is never compared. A
				// real zero in such a column is multiplied, not treated as null.
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				// The result marker is read once and written unchanged into every row found null,
				// whatever value the other operand holds.
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				// _cancelled is tested before every row, so cancellation takes effect between two
				// rows and never inside one. When it is set, the loop stops and res keeps whatever
				// it held from that row onward. The caller therefore gets a partly filled result,
				// not an exception.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Either marker on its own makes the row null, and no product is computed for
					// it. The comparison promotes both sides to a common type, so the marker must
					// be stored in the column's own element type to match.
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((sbyte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The byte cast keeps the low 8 bits of the int product. 20 * 13 = 260 is stored as 4, and
		/// a negative product such as -1 is stored as 255.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((byte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((byte)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The char cast keeps the low 16 bits of the int product as an unsigned code unit. -3 * 1
		/// = -3 is stored as 65533, and 300 * 300 = 90000 as 24464.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((char)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((char)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((double)col1[i] * col2[i]);

			}
		}
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// The product is computed in long, where every short-by-int product fits, and converted to
		/// decimal, which holds every long value exactly.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : (int) (0);
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)((long)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)((long)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// The cast widens col1 to long before the multiply, so the multiplication is done in long.
		/// With two shorts the largest magnitude is 32768 * 32768 = 1,073,741,824, so every product
		/// is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// A short already promotes to int, so the cast on col1 changes nothing. The extreme
		/// product, -32768 * -32768 = 1,073,741,824, is below int.MaxValue, so this overload never
		/// wraps.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// The short cast keeps the low 16 bits of the int product. 300 * 200 = 60000 is stored as
		/// 60000 - 65536 = -5536.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((short)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((short)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((sbyte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((byte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((byte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((char)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((char)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// Converting col1 to double first makes the multiply a double multiply. Every
		/// short-by-short product is below 2^53 in magnitude, so the stored value is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// A float holds 24 significant bits, so products above 2^24 may round. 32767 * 32767 =
		/// 1,073,676,289 lies where floats are 64 apart, and it is stored as 1,073,676,288.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)((float)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((float)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// The int product of two shorts always fits, as shown for the int overload, and converting
		/// an int to decimal is exact.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : (short) (0);
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((decimal)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((decimal)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// An sbyte lies in -128..127, so the largest magnitude here is 32768 * 128 = 4,194,304.
		/// The long result always holds it exactly.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// The same bound, 4,194,304, is far inside the int range, so the int result never wraps.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// A product past the short range wraps to its low 16 bits. 1000 * 100 = 100000 is stored
		/// as 100000 - 131072 = -31072.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((short)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((short)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// Only the low 8 bits survive. 50 * -3 = -150 is stored as 106.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((sbyte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((byte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((byte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((char)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((char)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The double multiply is exact here, because every short-by-sbyte product is far below
		/// 2^53.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// Every short-by-sbyte product has a magnitude of at most 4,194,304, below 2^24, so the
		/// float result is exact.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)((float)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((float)col1[i] * col2[i]);

			}
		}
		internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				sbyte nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte) (0);
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((decimal)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((decimal)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// A byte lies in 0..255, so the largest magnitude is 32768 * 255 = 8,355,840, and the long
		/// result is exact.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// The same bound keeps the int result exact; the cast on col1 only restates the promotion
		/// to int.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// 200 * 255 = 51000 is past short.MaxValue, so it is stored as 51000 - 65536 = -14536.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((short)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((short)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((sbyte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// A negative left operand gives a negative int product, and the byte cast keeps its low 8
		/// bits: -2 * 3 = -6 is stored as 250.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((byte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((byte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((char)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((char)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// Products have a magnitude of at most 8,355,840, below 2^24, so the float result is
		/// exact.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)((float)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((float)col1[i] * col2[i]);

			}
		}
		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				byte nullValue2 = allowNull2 ? _columns[1].NullValue.byteValue : (byte) (0);
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((decimal)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((decimal)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// A char promotes to int with a value in 0..65535, so it multiplies as an unsigned number.
		/// The largest magnitude is 32768 * 65535 = 2,147,450,880, and the long result is exact.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				// For this column the marker is a char, and the test compares the raw code units.
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// Even the extreme product, -32768 * 65535 = -2,147,450,880, lies inside the int range,
		/// which ends at -2,147,483,648. So this int result never wraps.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)col1[i] * col2[i];

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)col1[i] * col2[i];

			}
		}
		/// <summary>
		/// 2 * 40000 = 80000 is past the short range, so it is stored as 80000 - 65536 = 14464.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((short)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((short)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((sbyte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i] * col2[i]));

			}
		}
		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((byte)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((byte)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The int product is cut to 16 bits. -1 * 65535 = -65535 is stored as code unit 1.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((char)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((char)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The conversion of col1 to double happens before the multiply, and every short-by-char
		/// product is below 2^53, so the result is exact.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// A float keeps 24 significant bits, so large products round. 32767 * 65535 =
		/// 2,147,385,345 lies where floats are 128 apart, and it is stored as 2,147,385,344.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)((float)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)((float)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// The int product of a short and a char always fits, as shown for the int overload, so the
		/// decimal conversion is exact.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : (char) (0);
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = ((decimal)(col1[i] * col2[i]));

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((decimal)(col1[i] * col2[i]));

			}
		}
		/// <summary>
		/// The short is converted to double and the product stays in double until the cast to long.
		/// That cast truncates toward zero: 3 * 2.5 = 7.5 is stored as 7, and -3 * 2.5 = -7.5 as
		/// -7. In the default unchecked context, a NaN, an infinity or a product beyond the long
		/// range gives an unspecified long rather than an exception.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				// The marker test on this column uses exact double equality. A NaN marker matches
				// no row, because NaN never equals itself, and a marker of 0.0 also matches -0.0.
				// A value that differs from the marker only by rounding is multiplied like any
				// other.
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) (0);
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((double)col1[i] * col2[i]);

			}
		}
		/// <summary>
		/// Same truncation toward zero as the long overload, but into int: 7 * 0.5 = 3.5 is stored
		/// as 3. In the unchecked context, a product outside the int range, or a NaN, gives an
		/// unspecified int.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short) (0);
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : (double) (0);
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allowNull1 && nullValue1 == col1[i]) || (allowNull2 && nullValue2 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)((double)col1[i] * col2[i]);

				}
			}
			else
			{
				// D217064: avoid unnecessary checks if AllowNull is false
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((double)col1[i] * col2[i]);

			}
		}
	}
}
