/*
 * Multiplies two columns element by element into a result array, with one Op overload for each mix
 * of operand and result types: sbyte by decimal, and byte by long, int, short or sbyte. Each
 * overload reads the null settings of _columns[0], _columns[1] and _resultColumn once, then loops
 * over the first count rows. When _allowNull is set, a row whose left or right value equals that
 * column's NullValue sentinel gets the result column's sentinel instead of a product. The loop
 * stops as soon as _cancelled becomes true, and later rows of res keep what they held. Narrowing
 * to the result type follows C# conversion rules: integer results keep only the low bits, and
 * decimal-to-sbyte casts drop the fraction.
 */
using System;

namespace C1.DataEngine
{
	using System.Reflection;
using SmartAssembly.Attributes;

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	class MultiplyBinary : BinaryOperation
	{
    	
		#region methods
		/// <summary>
		/// Byte result: the decimal is cast to sbyte first, which drops its fraction toward zero
		/// and throws OverflowException outside -128..127. The int product is then cut to its low 8
		/// bits. Example: 3 and 2.9m give 3 * 2 = 6; -1 and 5m give -5, stored as 251.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			// _allowNull gates the whole sentinel check; when it is false, a value equal to a
			// sentinel is multiplied like any other.
			if (_allowNull)
			{
				// Each input column decides for itself whether its values can be null, so a
				// nullable operation may still have one column that is never checked.
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				// The 0 fallback is never compared, because c1null is false in that case and the
				// condition below short-circuits.
				sbyte nullValue1 = (c1null) ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
				// Decimal.Zero mirrors the 0 fallback above and is likewise never compared when
				// c2null is false.
				decimal nullValue2 = (c2null) ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				// Read once before the loop, so a null row costs only a store.
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				
				// _cancelled is tested before every row; once it is true the loop exits, and rows
				// from i onward keep whatever res already held.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null in either operand makes the whole row null. A null row skips the
					// sbyte cast, so a decimal sentinel outside -128..127 never throws. Decimal
					// equality ignores scale, so a sentinel of 1.0m also matches 1m.
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				// Without null handling every row below count is multiplied; col1, col2 and res
				// must each hold at least count items, or indexing throws.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Char result: the same truncating sbyte cast of the decimal, then the int product keeps
		/// its low 16 bits as a UTF-16 code unit. Example: 4 and 10.7m give 40, U+0028; -1 and 1m
		/// give U+FFFF.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				sbyte nullValue1 = (c1null) ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue2 = (c2null) ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				// The result sentinel comes from the result column, not from either input, so it
				// need not match either operand's sentinel.
				char nullValueRes = _resultColumn.NullValue.charValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result: the decimal is still cast to sbyte before multiplying, so the fraction is
		/// lost before any widening. Example: 5 and 1.5m give 5.0. The int product is at most
		/// 16,384 in magnitude and converts to double exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				sbyte nullValue1 = (c1null) ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue2 = (c2null) ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The int product widens to double implicitly on the store, so no explicit
					// cast is written.
					res[i] = col1[i] * (sbyte)col2[i];
				}
			}
		}
		/// <summary>
		/// Float result: as with double, 5 and 1.5m give 5f. Every product of two sbytes lies
		/// within ±16,384, far below 2^24, so the conversion to float is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				sbyte nullValue1 = (c1null) ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue2 = (c2null) ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * (sbyte)col2[i];
				}
			}
		}
		/// <summary>
		/// The decimal is multiplied as it stands, so its fraction is kept: 3 * 2.5m gives 7.5m.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				sbyte nullValue1 = (c1null) ? (sbyte)_columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue2 = (c2null) ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				
				// Sentinel rows are detected before any decimal arithmetic, so a null row cannot
				// raise an overflow.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// No sbyte cast is applied to col2 here, so narrowing cannot throw. col1[i]
					// widens to decimal, which makes the outer cast a no-op. The multiply itself
					// throws OverflowException past decimal's range, for example 2 times
					// decimal.MaxValue.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Long result of byte by long: the byte widens to long, so the product is computed in 64
		/// bits and the (long) cast changes nothing. Example: 200 and 3 give 600. In an unchecked
		/// context, products past the long range wrap modulo 2^64.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				// Sentinels are typed per column: a byte for the left operand and a long for the
				// right.
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				long nullValueRes = _resultColumn.NullValue.longValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A column whose AllowNull is false is never compared, even if its values
					// happen to equal the other column's sentinel.
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Int result: the 64-bit product keeps its low 32 bits. Example: 2 and 3,000,000,000 give
		/// 6,000,000,000, stored as 6,000,000,000 - 4,294,967,296 = 1,705,032,704.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				int nullValueRes = _resultColumn.NullValue.intValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Short result: the low 16 bits of the 64-bit product. Example: 255 and 200 give 51,000,
		/// stored as 51,000 - 65,536 = -14,536.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte result: the low 8 bits, read as signed. Example: 3 and 100 give 300, stored as 300
		/// - 256 = 44; 1 and 200 give 200, stored as -56.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte result: the low 8 bits, read as unsigned. Example: 3 and 100 give 300, stored as
		/// 44; 1 and -1 give -1, stored as 255.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Char result: the low 16 bits become a code unit. Example: 1 and 65 give U+0041, and 1
		/// and 65,601 also give U+0041, since 65,601 - 65,536 = 65.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				char nullValueRes = _resultColumn.NullValue.charValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result: the 64-bit product converts to double, which is exact only up to 2^53 in
		/// magnitude; larger products round to the nearest double.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The product is already long; it converts implicitly to double on the store.
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Float result: the long product converts to float, which has a 24-bit significand, so 1
		/// times 16,777,217 is stored as 16,777,216.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Decimal result: every long converts to decimal exactly, so the stored value equals the
		/// 64-bit product.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				long nullValue2 = (c2null) ? _columns[1].NullValue.longValue : 0L;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Long result of byte by int: both operands promote to int, so col1[i] * col2[i] is an int
		/// multiply, and the (long) cast applies to that int result.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				long nullValueRes = _resultColumn.NullValue.longValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Int result: the int product is stored as is. In an unchecked context it wraps past the
		/// int range: 2 and 1,500,000,000 give 3,000,000,000 - 4,294,967,296 = -1,294,967,296.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				int nullValueRes = _resultColumn.NullValue.intValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Short result: the low 16 bits of the int product. Example: 100 and 1,000 give 100,000,
		/// stored as 100,000 - 131,072 = -31,072.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte result: the low 8 bits. Example: 2 and -100 give -200, stored as -200 + 256 = 56.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte result: 5 and 60 give 300, stored as 44; 1 and -3 give -3, stored as 253.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Char result: 2 and 50 give 100, U+0064; a negative product such as -2 wraps to U+FFFE.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				char nullValueRes = _resultColumn.NullValue.charValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result: every int converts to double exactly, so the stored value equals the int
		/// product.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Float result: int products above 2^24 in magnitude may round; 1 and 16,777,217 are
		/// stored as 16,777,216.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Decimal result: the int product converts to decimal exactly.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				int nullValue2 = (c2null) ? _columns[1].NullValue.intValue : 0;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Long result of byte by short: both operands promote to int, and 255 times any short lies
		/// between -8,355,840 and 8,355,585. The int product therefore never overflows, and
		/// widening it to long is exact.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				long nullValueRes = _resultColumn.NullValue.longValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Int result: the product always fits, by the bounds above, so it is stored unchanged.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				int nullValueRes = _resultColumn.NullValue.intValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Short result: the low 16 bits of the int product. Example: 10 and 5,000 give 50,000,
		/// stored as 50,000 - 65,536 = -15,536; products within -32,768..32,767 are kept unchanged.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte result: the low 8 bits. Example: 2 and 200 give 400, stored as 400 - 512 = -112.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValueRes = _resultColumn.NullValue.sbyteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte result: 2 and 200 give 400, stored as 144; 1 and -1 give -1, stored as 255.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValueRes = _resultColumn.NullValue.byteValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Char result: 1 and -1 give U+FFFF, and 255 and 257 give 65,535, the same code unit.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				char nullValueRes = _resultColumn.NullValue.charValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Double result: the int product, bounded by ±8,355,840, is exact in double.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				double nullValueRes = _resultColumn.NullValue.doubleValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Float result: the largest magnitude, 8,355,840, is below 2^24, so every product converts
		/// to float exactly.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				float nullValueRes = _resultColumn.NullValue.floatValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		/// <summary>
		/// Decimal result: the exact int product converts to decimal without loss.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				short nullValue2 = (c2null) ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullValueRes = _resultColumn.NullValue.decimalValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Long result of byte by sbyte: the int product lies between 255 * -128 = -32,640 and 255
		/// * 127 = 32,385, so it is exact.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = (c2null) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValueRes = _resultColumn.NullValue.longValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Int result: exact, by the same bounds of -32,640..32,385.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = (c2null) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValueRes = _resultColumn.NullValue.intValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		/// <summary>
		/// Short result: the bounds -32,640..32,385 fit in short, so this cast never wraps; 255 and
		/// -128 store -32,640.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool c1null = _columns[0].AllowNull;
				bool c2null = _columns[1].AllowNull;
				
				byte nullValue1 = (c1null) ? (byte)_columns[0].NullValue.byteValue : (byte)0;
				sbyte nullValue2 = (c2null) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValueRes = _resultColumn.NullValue.shortValue;
				
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((c1null && nullValue1 == col1[i]) || (c2null && nullValue2 == col2[i]))
						res[i] = nullValueRes;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		#endregion
	}
}
