using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Multiplies row i of col1 by row i of col2 into res[i] for rows 0 to count-1. Apart from the
	/// float-by-decimal overload, those that keep col1's fraction (decimal by long or int into
	/// decimal or double) and decimal by int into long (formed in long), col1 is cast to col2's
	/// element type and the product is formed in that arithmetic before conversion to res's type.
	/// count must not exceed any array's length, and a count of zero or less writes nothing.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	internal partial class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Both operands are taken as float and multiplied in float, so decimal digits beyond float
		/// precision are rounded before the product exists. The explicit float-to-decimal cast
		/// throws OverflowException on NaN, infinity or values beyond decimal's range. For example,
		/// 1e30f × 1e9m overflows float to infinity, and the cast then throws.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			// With _allowNull off there are no marker tests, so a marker value stored in a column
			// is multiplied like any other number.
			if (_allowNull)
			{
				// A column's marker is compared only when that column itself allows nulls.
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				// The zero placeholder is never compared, because a false b1 or b2 short-circuits
				// its test. A genuine zero in a non-nullable column is therefore never taken for
				// null.
				float val1 = b1 ? _columns[0].NullValue.floatValue : 0f;
				decimal val2 = b2 ? _columns[1].NullValue.decimalValue : decimal.Zero;

				// The result column's marker is read once and written for every row where either
				// input holds its marker.
				decimal val = _resultColumn.NullValue.decimalValue;

				// Cancellation is checked before each row. Once it is set, res from that row up to
				// count-1 keeps whatever it held. The marker test runs before the cast and
				// multiply, so marker rows never reach a conversion that could throw.
				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (decimal)((float)col1[i] * (float)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)((float)col1[i] * (float)col2[i]);
		}
		/// <summary>
		/// (long) on a decimal truncates toward zero (2.9m gives 2, -2.9m gives -2) and throws
		/// OverflowException outside long's range. The product is formed in long, and in an
		/// unchecked context an overflowing product wraps.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				// The marker is compared against the raw decimal, not the truncated one. A value
				// of 2.5m does not match a marker of 2m, even though both become 2 in the
				// multiply.
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				long val = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (long)col1[i] * (long)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)col1[i] * (long)col2[i];
		}
		/// <summary>
		/// The product is formed in long and then narrowed. In an unchecked context only the low 32
		/// bits are kept, so 3,000,000,000 is stored as -1,294,967,296.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				int val = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (int)((long)col1[i] * (long)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)((long)col1[i] * (long)col2[i]);
		}
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				short val = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)((long)col1[i] * (long)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)((long)col1[i] * (long)col2[i]);
		}
		/// <summary>
		/// Narrowing keeps the low 8 bits as signed, so 16 × 10 = 160 is stored as -96.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				sbyte val = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)((long)col1[i] * (long)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)((long)col1[i] * (long)col2[i]);
		}
		/// <summary>
		/// Narrowing keeps the low 8 bits, so 20 × 13 = 260 is stored as 4.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				byte val = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)((long)col1[i] * (long)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)((long)col1[i] * (long)col2[i]);
		}
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				char val = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (char)((long)col1[i] * (long)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)((long)col1[i] * (long)col2[i]);
		}
		/// <summary>
		/// col1 is converted to double before multiplying, so its fraction is kept.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				double val = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (double)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (double)col1[i] * col2[i];
		}
		/// <summary>
		/// The long product converts implicitly to float. Magnitudes above 2^24 may round, so
		/// 16,777,217 is stored as 16,777,216.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				float val = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (long)col1[i] * (long)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)col1[i] * (long)col2[i];
		}
		/// <summary>
		/// Every long value converts to decimal exactly, so col1 keeps its fraction.
		/// </summary>
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				long val2 = b2 ? _columns[1].NullValue.longValue : 0L;

				decimal val = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
		/// <summary>
		/// (long) on a decimal throws OverflowException outside long's range. The multiply runs in
		/// long, so a product past int's range does not wrap.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				long val = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (long)col1[i] * (long)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (long)col1[i] * (long)col2[i];
		}
		/// <summary>
		/// Product and result are both int, so no conversion follows the multiply.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				int val = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (int)col1[i] * (int)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)col1[i] * (int)col2[i];
		}
		/// <summary>
		/// The int product is narrowed to its low 16 bits, so 200 × 200 = 40,000 is stored as
		/// -25,536.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				short val = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)((int)col1[i] * (int)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)((int)col1[i] * (int)col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				sbyte val = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)((int)col1[i] * (int)col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				byte val = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)((int)col1[i] * (int)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)((int)col1[i] * (int)col2[i]);
		}
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				char val = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (char)((int)col1[i] * (int)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)((int)col1[i] * (int)col2[i]);
		}
		/// <summary>
		/// col1 is converted to double before multiplying, so its fraction is kept.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				double val = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (double)col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (double)col1[i] * col2[i];
		}
		/// <summary>
		/// The int product converts implicitly to float. Magnitudes above 2^24 may round.
		/// </summary>
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				float val = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (int)col1[i] * (int)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (int)col1[i] * (int)col2[i];
		}
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				int val2 = b2 ? _columns[1].NullValue.intValue : 0;

				decimal val = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = col1[i] * col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = col1[i] * col2[i];
		}
		/// <summary>
		/// (short) on a decimal throws OverflowException outside -32768..32767. C# promotes short ×
		/// short to int, and the largest magnitude, 32768², is 1,073,741,824, which fits int, so
		/// this long result is exact.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				long val = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)col1[i] * (short)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)col1[i] * (short)col2[i];
		}
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				int val = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)col1[i] * (short)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)col1[i] * (short)col2[i];
		}
		/// <summary>
		/// The int product is narrowed back to short, so 300 × 300 = 90,000 is stored as 24,464.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				short val = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)((short)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)((short)col1[i] * (short)col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				sbyte val = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)((short)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)((short)col1[i] * (short)col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				byte val = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)((short)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)((short)col1[i] * (short)col2[i]);
		}
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				char val = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (char)((short)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)((short)col1[i] * (short)col2[i]);
		}
		/// <summary>
		/// Products of two shorts fit int and convert to double exactly.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				double val = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)col1[i] * (short)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)col1[i] * (short)col2[i];
		}
		/// <summary>
		/// Products of two shorts can exceed 2^24, and such values may round in float.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				float val = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)col1[i] * (short)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)col1[i] * (short)col2[i];
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				short val2 = b2 ? _columns[1].NullValue.shortValue : (short)0;

				decimal val = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (decimal)((short)col1[i] * (short)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)((short)col1[i] * (short)col2[i]);
		}
#endif
		/// <summary>
		/// (sbyte) on a decimal throws OverflowException outside -128..127. The product is formed
		/// in int, and its magnitude is at most 16,384.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				long val = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)col1[i] * (sbyte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)col1[i] * (sbyte)col2[i];
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				int val = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)col1[i] * (sbyte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)col1[i] * (sbyte)col2[i];
		}
#endif
		/// <summary>
		/// A product of two sbyte values always fits short, so this narrowing loses nothing.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				short val = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)((sbyte)col1[i] * (sbyte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)((sbyte)col1[i] * (sbyte)col2[i]);
		}
#endif
		/// <summary>
		/// The int product is narrowed to 8 bits, so 10 × 20 = 200 is stored as -56.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				sbyte val = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)((sbyte)col1[i] * (sbyte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)((sbyte)col1[i] * (sbyte)col2[i]);
		}
#endif
		/// <summary>
		/// Negative products wrap into byte's range, so -1 is stored as 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				byte val = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)((sbyte)col1[i] * (sbyte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)((sbyte)col1[i] * (sbyte)col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				char val = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (char)((sbyte)col1[i] * (sbyte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (char)((sbyte)col1[i] * (sbyte)col2[i]);
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				double val = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)col1[i] * (sbyte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)col1[i] * (sbyte)col2[i];
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				float val = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)col1[i] * (sbyte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)col1[i] * (sbyte)col2[i];
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				sbyte val2 = b2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				decimal val = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (decimal)((sbyte)col1[i] * (sbyte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (decimal)((sbyte)col1[i] * (sbyte)col2[i]);
		}
#endif
		/// <summary>
		/// (byte) on a decimal throws OverflowException for negative values and for values above
		/// 255. The product is formed in int and is at most 65,025.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				byte val2 = b2 ? _columns[1].NullValue.byteValue : byte.MinValue;

				long val = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				byte val2 = b2 ? _columns[1].NullValue.byteValue : byte.MinValue;

				int val = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (byte)col1[i] * (byte)col2[i];
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (byte)col1[i] * (byte)col2[i];
		}
#endif
		/// <summary>
		/// The int product is narrowed to 16 bits, so 255 × 255 = 65,025 is stored as -511.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				byte val2 = b2 ? _columns[1].NullValue.byteValue : byte.MinValue;

				short val = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (short)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (short)((byte)col1[i] * (byte)col2[i]);
		}
#endif
		/// <summary>
		/// The int product is narrowed to signed 8 bits, so 2 × 64 = 128 is stored as -128.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b1 = _columns[0].AllowNull;
				bool b2 = _columns[1].AllowNull;
				decimal val1 = b1 ? _columns[0].NullValue.decimalValue : decimal.Zero;
				byte val2 = b2 ? _columns[1].NullValue.byteValue : byte.MinValue;

				sbyte val = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !this._cancelled; i++)
					if ((b1 && val1 == col1[i]) || (b2 && val2 == col2[i]))
						res[i] = val;
					else
						res[i] = (sbyte)((byte)col1[i] * (byte)col2[i]);
			}
			else
				for (int i = 0; i < count && !this._cancelled; i++)
					res[i] = (sbyte)((byte)col1[i] * (byte)col2[i]);
		}
#endif
	}
}
