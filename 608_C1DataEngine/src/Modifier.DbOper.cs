/*
 * Computes the element-wise remainder col1[i] % col2[i] over blocks of column values and stores
 * each outcome in a result array of the requested type. The first column always holds short
 * values; the second holds sbyte, byte, char, double or float values. Every ProcessBlock overload
 * has two paths. When akj is false it divides every row without looking at nulls. Otherwise it
 * first reads the AllowNull flags and sentinels of f[0] and f[1] and the sentinel of g, then
 * writes g's sentinel for any row where either operand matches its own sentinel. Both paths
 * re-read akk before each row and stop at once when it is set, leaving later res entries
 * unchanged.
 */
namespace C1.DataEngine
{
	#region ModBinary
	/// <summary>
	/// All overloads in this class take a short first operand and share the same two-path layout,
	/// so any change to the null rule or the akk stop test has to be repeated in each overload.
	/// </summary>
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// The sbyte divisor and short dividend both promote to int, and the int remainder converts
		/// to decimal exactly. The sign follows the dividend: -7 % 3 stores -1m, and 7 % -3 stores
		/// 1m. A zero divisor throws DivideByZeroException, and rows written before it keep their
		/// values.
		/// </summary>
		internal override void ProcessBlock(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// This path has no sentinel checks at all, so a stored sentinel is divided like any
			// other value.
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			// The flags and sentinels are read once per block rather than once per row.
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			// When AllowNull is false the sentinel stays 0, but the && in the row test
			// short-circuits, so a real 0 in that column is never taken for null.
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			sbyte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SByteValue : (sbyte)0;
			// Null rows receive g.NullValue.i in this decimal overload; each overload reads the
			// NullValue member that matches its result type.
			decimal nullResult = ((OperandColumns)this).g.NullValue.i;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				// A row counts as null if either operand equals its column's sentinel. This test
				// runs before the division, so a null row whose divisor is 0 never throws. A
				// genuine value equal to a sentinel is also treated as null.
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (decimal)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The byte divisor is widened through ulong to long, which keeps its value because a byte
		/// is never negative. The remainder is then taken in 64-bit arithmetic, for example -300 %
		/// 7 = -6.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, long[] res, int count)
		{
			// The break here and the return in the null path end the same way: entries from the
			// stopping row onward are not written.
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (long)col1[i] % (long)((ulong)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			// For long results the null row value is g.NullValue.a.
			long nullResult = ((OperandColumns)this).g.NullValue.a;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (long)col1[index] % (long)((ulong)col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// Both operands promote to int, so the remainder always fits. With a byte divisor its
		/// magnitude is at most 254, for example 1000 % 255 = 235.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, int[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (int)col1[i] % (int)col2[i];
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			// For int results the null row value is g.NullValue.b.
			int nullResult = ((OperandColumns)this).g.NullValue.b;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (int)col1[index] % (int)col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// The remainder is computed in int and narrowed to short. Its magnitude never exceeds that
		/// of col1, so the cast cannot lose data. For example, -32768 % 255 = -128.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, short[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			short nullResult = ((OperandColumns)this).g.NullValue.Int16Value;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (short)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// A byte divisor allows remainders up to 254, which is beyond the sbyte range. In an
		/// unchecked context the cast wraps, so 1000 % 255 = 235 is stored as -21.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] % (short)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			// For sbyte results the null row value is g.NullValue.SByteValue.
			sbyte nullResult = ((OperandColumns)this).g.NullValue.SByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (sbyte)(col1[index] % (short)col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// A negative dividend gives a negative remainder, and in an unchecked context the byte
		/// cast wraps it: -7 % 3 = -1 is stored as 255.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (byte)((short)col1[i] % (short)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			byte nullResult = ((OperandColumns)this).g.NullValue.ByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (byte)((short)col1[index] % (short)col2[index]);
				}
				index++;
			}
		}
		internal override void ProcessBlock(short[] col1, byte[] col2, char[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (char)(col1[i] % (short)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			char nullResult = ((OperandColumns)this).g.NullValue.CharValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (char)(col1[index] % (short)col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The int remainder converts to double exactly. The null path below relies on the implicit
		/// int-to-double conversion instead of a cast, and gives the same value.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, double[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (double)(col1[i] % (short)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			double nullResult = ((OperandColumns)this).g.NullValue.DoubleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = col1[index] % (short)col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// The remainder's magnitude is at most 254 here, and every such integer is exactly
		/// representable as a float, so no rounding occurs.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, float[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (float)(col1[i] % (short)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			float nullResult = ((OperandColumns)this).g.NullValue.SingleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = col1[index] % (short)col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// Same decimal conversion as the sbyte overload, but the divisor is byte, so it is never
		/// negative and the result sign comes from col1 alone.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			byte nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.ByteValue : (byte)0;
			decimal nullResult = ((OperandColumns)this).g.NullValue.i;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (decimal)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The char divisor is widened through ulong to long, keeping its 0..65535 code value. When
		/// the divisor is larger than the dividend, the dividend comes back unchanged: 5 % 'A' (65)
		/// = 5.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, long[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (long)col1[i] % (long)((ulong)col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			// A char sentinel defaults to '\0' when that column allows no nulls. As with the
			// numeric defaults, it is never compared in that case.
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			long nullResult = ((OperandColumns)this).g.NullValue.a;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (long)col1[index] % (long)((ulong)col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The char divisor can reach 65535, larger than any short magnitude. In that case the
		/// result equals col1, for example -1000 % 60000 = -1000.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, int[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (int)col1[i] % (int)col2[i];
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			int nullResult = ((OperandColumns)this).g.NullValue.b;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (int)col1[index] % (int)col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// The magnitude of the remainder never exceeds that of col1, so narrowing to short is
		/// lossless even with char divisors up to 65535.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, short[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			short nullResult = ((OperandColumns)this).g.NullValue.Int16Value;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (short)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// A char divisor leaves remainders up to 32767. In an unchecked context the sbyte cast
		/// keeps only the low 8 bits: 200 % 300 = 200 is stored as -56.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			sbyte nullResult = ((OperandColumns)this).g.NullValue.SByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (sbyte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// In an unchecked context the byte cast keeps the low 8 bits: 300 % 1000 = 300 is stored
		/// as 44.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, byte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			byte nullResult = ((OperandColumns)this).g.NullValue.ByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (byte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		internal override void ProcessBlock(short[] col1, char[] col2, char[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			char nullResult = ((OperandColumns)this).g.NullValue.CharValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (char)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The int remainder converts to double exactly, so the fast path's explicit cast and the
		/// null path's implicit conversion agree.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, double[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (double)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			double nullResult = ((OperandColumns)this).g.NullValue.DoubleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = col1[index] % col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// Remainders here stay within the short range, and every such integer is exact in float.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, float[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			float nullResult = ((OperandColumns)this).g.NullValue.SingleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = col1[index] % col2[index];
				}
				index++;
			}
		}
		/// <summary>
		/// Integer remainder first, then an exact decimal conversion. A '\0' divisor throws
		/// DivideByZeroException unless the row was already caught as null.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			char nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.CharValue : '\0';
			decimal nullResult = ((OperandColumns)this).g.NullValue.i;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (decimal)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// With a double divisor, col1 is promoted to double and the remainder is floating-point.
		/// It is truncated, and its sign follows the dividend: 7 % 2.5 = 2 and -7 % 2.5 = -2. A 0.0
		/// divisor gives NaN rather than an exception. The long cast truncates toward zero, so 7 %
		/// 2.75 = 1.5 is stored as 1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, long[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			// The double sentinel is matched with exact == equality against each col2 value.
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			long nullResult = ((OperandColumns)this).g.NullValue.a;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (long)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The fractional part of the floating remainder is dropped by the int cast. For example, 5
		/// % 1.5 = 0.5 is stored as 0.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, int[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			int nullResult = ((OperandColumns)this).g.NullValue.b;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (int)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The floating remainder's magnitude is below that of col1 for a finite nonzero divisor,
		/// so the truncated value lies in the short range. For example, -9 % 4.0 = -1 is stored as
		/// -1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, short[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			short nullResult = ((OperandColumns)this).g.NullValue.Int16Value;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (short)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The sbyte cast truncates toward zero, so -7 % 2.5 = -2.0 is stored as -2, and 9 % 2.5 =
		/// 1.5 is stored as 1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			sbyte nullResult = ((OperandColumns)this).g.NullValue.SByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (sbyte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// Truncation drops the fraction before the byte is stored: 9 % 2.5 = 1.5 is stored as 1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, byte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			byte nullResult = ((OperandColumns)this).g.NullValue.ByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (byte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The double remainder is first truncated to ushort and then reinterpreted as char. For
		/// example, 65 % 100.0 = 65.0 gives 'A'.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, char[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			char nullResult = ((OperandColumns)this).g.NullValue.CharValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (char)(ushort)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// Here the floating remainder is stored unchanged, the cast being an identity. A 0.0
		/// divisor stores NaN.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, double[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (double)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			// For double results the null row value is g.NullValue.DoubleValue.
			double nullResult = ((OperandColumns)this).g.NullValue.DoubleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (double)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The double remainder is rounded to the nearest float. For the small integer-valued
		/// remainders typical here, for example 7 % 2.5 = 2.0, this is exact.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, float[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (float)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			float nullResult = ((OperandColumns)this).g.NullValue.SingleValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (float)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException for NaN or infinity.
		/// A 0.0 divisor on a row not caught as null therefore ends the block with an exception
		/// instead of storing a value.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			double nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.DoubleValue : 0.0;
			decimal nullResult = ((OperandColumns)this).g.NullValue.i;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (decimal)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// With a float divisor the short is converted to float and the remainder is computed in
		/// single precision, for example 7 % 2.5f = 2f. The long cast then truncates toward zero.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, long[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (long)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			// The float sentinel defaults to 0f when that column allows no nulls.
			float nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SingleValue : 0f;
			long nullResult = ((OperandColumns)this).g.NullValue.a;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (long)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The single-precision remainder is truncated by the int cast. For example, 10 % 4.5f = 1f
		/// is stored as 1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, int[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (int)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			float nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SingleValue : 0f;
			int nullResult = ((OperandColumns)this).g.NullValue.b;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (int)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// The truncated float remainder stays within the short range because its magnitude does
		/// not exceed that of col1. For example, -10 % 3f = -1f is stored as -1.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, short[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			float nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SingleValue : 0f;
			short nullResult = ((OperandColumns)this).g.NullValue.Int16Value;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (short)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// Truncation is toward zero, so -7 % 2.5f = -2f is stored as -2.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			float nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SingleValue : 0f;
			sbyte nullResult = ((OperandColumns)this).g.NullValue.SByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (sbyte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
		/// <summary>
		/// Truncation drops the fraction before narrowing: 11 % 4f = 3f is stored as 3.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, byte[] res, int count)
		{
			if (!this.akj)
			{
				for (int i = 0; i < count; i++)
				{
					if (this.akk)
					{
						break;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
				return;
			}
			bool allowNull = ((OperandColumns)this).f[0].AllowNull;
			bool allowNull2 = ((OperandColumns)this).f[1].AllowNull;
			short nullValue = allowNull ? ((OperandColumns)this).f[0].NullValue.Int16Value : (short)0;
			float nullValue2 = allowNull2 ? ((OperandColumns)this).f[1].NullValue.SingleValue : 0f;
			// For byte results the null row value is g.NullValue.ByteValue.
			byte nullResult = ((OperandColumns)this).g.NullValue.ByteValue;
			int index = 0;
			while (index < count)
			{
				if (this.akk)
				{
					return;
				}
				if ((allowNull && nullValue == col1[index]) || (allowNull2 && nullValue2 == col2[index]))
				{
					res[index] = nullResult;
				}
				else
				{
					res[index] = (byte)(col1[index] % col2[index]);
				}
				index++;
			}
		}
	}
	#endregion
}
