using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Multiplication operation defined for number columns.
	/// </summary>
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Multiplication method for all the column types.
		/// </summary>
		/// <param name="col1">value from the first column</param>
		/// <param name="col2">value from the second column</param>
		/// <param name="res">result</param>
		/// <param name="count">number of the values</param>
		#region Mul
		internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				// A column that does not allow nulls gets zero only as a placeholder marker.
				// Because the allow flag short-circuits the comparison, a genuine zero in that
				// column is never taken for null.
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				// The result marker is read once, before the loop. It is written unchanged
				// whichever input was null, and a null input is never multiplied.
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				// Cancellation is tested before each row. Once it is set the loop stops, and res
				// keeps whatever it held from that row onward. The loop is bounded by count, not
				// by the array lengths, so all three arrays must hold at least count items. A
				// count of zero or less writes nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Both operands are promoted to int before multiplying, so the product itself
					// is exact. The (sbyte) cast keeps only the low 8 bits in the default
					// unchecked context: 200 * 3 = 600 is stored as 88, and 100 * 2 = 200 is
					// stored as -56.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// With null handling off, the markers are not consulted at all, and a marker value
				// is multiplied like any other number.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The (byte) cast keeps the low 8 bits: 20 * 30 = 600 is stored as 88, and 5 *
					// -1 = -5 is stored as 251.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The product is stored as a UTF-16 code unit by keeping its low 16 bits. 255
					// * 300 = 76500 is stored as 10964, and a product of -1 becomes 65535.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Converting an int product to double is exact for the whole byte * short
					// range.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Every byte * short product lies between 255 * -32768 = -8355840 and 255 *
					// 32767 = 8355585, which is below 2^24. Float therefore stores it without
					// rounding.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				short nv2 = allow2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Converting an int product to decimal is always exact, so the result matches
					// the integer product.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The product is formed in int and only then widened to long. The full byte *
					// sbyte range fits in int, so no bits are lost before the widening.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				// A byte * sbyte product always fits in int, so the long result equals the true
				// product, negatives included.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The byte * sbyte range runs from 255 * -128 = -32640 to 255 * 127 = 32385,
					// which fits in short, so this cast never wraps.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The product is reduced to 8 bits and read as signed: 200 * -1 = -200 is
					// stored as 56.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A negative product wraps around: 10 * -3 = -30 is stored as 226.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				sbyte nv2 = allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte * byte product is at most 65025, so the int product widens to long
					// unchanged.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte * byte product can exceed short.MaxValue and wrap: 255 * 255 = 65025
					// is stored as -511.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// The (sbyte) cast wraps products above 127: 16 * 16 = 256 is stored as 0.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Only the low 8 bits survive: 16 * 16 = 256 is stored as 0, which can coincide
				// with the result column's own values.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte * byte product is at most 65025, which fits in 16 bits, so the char
					// cast never wraps here.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				byte nv2 = allow2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The product is computed in int before widening. The largest byte * char
					// product, 16711425, fits in int, so the long result is exact.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte * char product can pass 32767 and wrap: 2 * 20000 = 40000 is stored
					// as -25536.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A byte * char product is at most 255 * 65535 = 16711425. This is below 2^24
					// = 16777216, so float holds every product exactly.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				char nv2 = allow2 ? _columns[1].NullValue.charValue : (char)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				// The byte operand is promoted to double both for the product and for the
				// comparison. The double marker is matched by exact equality only, so a value
				// differing in its last bit is not treated as null.
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Casting a double to long drops the fractional part toward zero: 7 * 0.5 =
					// 3.5 is stored as 3. In an unchecked context a value outside the long range,
					// or NaN, has no defined result.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				int nvr = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Casting a double to int drops the fractional part toward zero, so 3 * 2.5 =
					// 7.5 is stored as 7. In an unchecked context a product outside the int range,
					// or NaN, has no defined result.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				short nvr = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nvr = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The double product is truncated toward zero and then narrowed to sbyte. Only
					// products inside the sbyte range keep their value; 2 * 10.9 = 21.8 is stored
					// as 21.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				byte nvr = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				char nvr = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				double nvr = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				float nvr = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Narrowing the double product to float rounds to the nearest float. A product
					// beyond the float range becomes infinity.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				double nv2 = allow2 ? _columns[1].NullValue.doubleValue : (double)0;
				decimal nvr = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// An explicit conversion from double to decimal throws OverflowException when
					// the product is NaN, infinite or beyond the decimal range. One such row
					// therefore ends the whole call with an exception, and the rows after it in
					// res are left unwritten.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allow1 = _columns[0].AllowNull;
				bool allow2 = _columns[1].AllowNull;
				byte nv1 = allow1 ? _columns[0].NullValue.byteValue : (byte)0;
				float nv2 = allow2 ? _columns[1].NullValue.floatValue : (float)0;
				long nvr = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Because byte * float is computed in float, not double, the product already
					// carries float rounding before it is truncated to long.
					if ((allow1 && nv1 == col1[i]) || (allow2 && nv2 == col2[i])) res[i] = nvr; else res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] * col2[i]);
			}
		}
		#endregion Mul
	}
}
