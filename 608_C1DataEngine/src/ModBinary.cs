/*
 * Computes row-by-row remainders of a long column divided by a second column of sbyte, byte, char,
 * double or float values, and converts each result to the element type of the result array. Every
 * override follows one pattern. When IsNullable is set, each operand is compared with the null
 * sentinel of Arg1 or Arg2, and a match on either side writes the sentinel of Return instead of a
 * remainder. Otherwise every row is computed with no sentinel checks, so a value that happens to
 * equal a sentinel is treated as an ordinary number. Each loop checks IsCanceled before every row.
 */
#pragma warning disable 1591

namespace C1.DataEngine
{
	/// <summary>
	/// Integer right operands (sbyte, byte, char) are promoted to long, so the remainder is integer
	/// arithmetic whose sign follows the dividend. Double and float right operands make the
	/// remainder floating point, and the long operand is converted first.
	/// </summary>
	internal class ModBinary : BinaryArrayOperation
	{

		#region long
		/// <summary>
		/// Remainder of long by sbyte, widened to double. Example: -7 and 3 give -1, stored as
		/// -1.0. Because |remainder| &lt; |divisor| ≤ 128, the conversion is exact. A 0 divisor
		/// throws DivideByZeroException, since the remainder is taken on longs before the
		/// conversion, unless that row is caught by the null test first.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, double[] res, int count)
		{
			// IsNullable is read once per call, so the same branch handles every row of the batch.
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				// When an argument does not allow nulls, the fallback 0 is never compared, because
				// the a1Null or a2Null guard in the row test short-circuits first.
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullSByte = a2Null ? Arg2.NullValue.SByteValue : 0;
				// The Return sentinel is read once before the loop and written into every null
				// row.
				var nullDouble = Return.NullValue.DoubleValue;
				// The loop stops at count, or as soon as IsCanceled becomes true, and rows from
				// that index onward keep their previous contents. A count of 0 or less writes
				// nothing. col1, col2 and res must each hold at least count elements.
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					// && binds tighter than ||, so a row is null when either operand is null. A
					// null divisor is therefore never used in the remainder.
					if (a1Null && nullLong == col1[i] || a2Null && nullSByte == col2[i])
						res[i] = nullDouble;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Same as the double variant, but stored as float. Remainders stay within ±127, so the
		/// float value is exact.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullSByte = a2Null ? Arg2.NullValue.SByteValue : 0;
				var nullSingle = Return.NullValue.SingleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullSByte == col2[i])
						res[i] = nullSingle;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder is computed on long and then converted to decimal, which is exact for
		/// these small values.
		/// </summary>
		internal override void Combine(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullSByte = a2Null ? Arg2.NullValue.SByteValue : 0;
				var nullDecimal = Return.NullValue.DecimalValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullSByte == col2[i])
						res[i] = nullDecimal;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The byte divisor is promoted to long, and the result needs no conversion. Example: 1000
		/// % 7 = 6, and -1000 % 7 = -6. A 0 divisor throws unless the row is null.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, long[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullLong2 = Return.NullValue.Int64Value;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullLong2;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder's magnitude is below 255, so the int cast keeps the value unchanged.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, int[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullInt = Return.NullValue.IntValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullInt;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder's magnitude is below 255, so it always fits a short.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, short[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullShort = Return.NullValue.ShortValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullShort;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Remainders range from -254 to 254, which can exceed sbyte. Example: 200 % 255 = 200,
		/// which becomes -56 in an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullSByte = Return.NullValue.SByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullSByte;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Non-negative dividends give remainders below the divisor, so they fit a byte. A negative
		/// remainder wraps in an unchecked context: -7 % 3 = -1 becomes 255.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullByte2 = Return.NullValue.ByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullByte2;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder becomes a UTF-16 code unit. Example: 200 % 130 = 70, stored as 'F'.
		/// Negative remainders wrap in an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, char[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullChar = Return.NullValue.CharValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullChar;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder's magnitude is below 255, so the double value is exact.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, double[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullDouble = Return.NullValue.DoubleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullDouble;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Remainders below 255 in magnitude convert to float exactly.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, float[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullSingle = Return.NullValue.SingleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullSingle;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder is computed on long and converted exactly to decimal.
		/// </summary>
		internal override void Combine(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullByte = a2Null ? Arg2.NullValue.ByteValue : (byte)0;
				var nullDecimal = Return.NullValue.DecimalValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullByte == col2[i])
						res[i] = nullDecimal;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The char divisor is promoted to its code unit value. Example: 100 % 'A' (65) = 35. A
		/// '\0' divisor throws DivideByZeroException unless the row is null.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, long[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullLong2 = Return.NullValue.Int64Value;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullLong2;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder's magnitude is below 65535, so it always fits an int.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, int[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullInt = Return.NullValue.IntValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullInt;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Remainders can reach ±65534, which is beyond short, so large ones wrap in an unchecked
		/// context. Example: 40000 % 50000 = 40000 becomes -25536.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, short[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullShort = Return.NullValue.ShortValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullShort;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Only remainders within -128..127 keep their value. Others wrap in an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullSByte = Return.NullValue.SByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullSByte;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Only remainders within 0..255 keep their value. Others, including negative ones, wrap in
		/// an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, byte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullByte = Return.NullValue.ByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullByte;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// For a non-negative dividend, the remainder is smaller than the divisor's code unit and
		/// fits a char exactly. Negative remainders wrap in an unchecked context.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, char[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullChar2 = Return.NullValue.CharValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullChar2;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder's magnitude is below 65535, so the double value is exact.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, double[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullDouble = Return.NullValue.DoubleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullDouble;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Remainders below 65535 in magnitude are represented exactly in float.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, float[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullSingle = Return.NullValue.SingleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullSingle;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The long remainder converts exactly to decimal.
		/// </summary>
		internal override void Combine(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullChar = a2Null ? Arg2.NullValue.CharValue : (char)0;
				var nullDecimal = Return.NullValue.DecimalValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullChar == col2[i])
						res[i] = nullDecimal;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// col1 is converted to double before the floating remainder, so longs beyond 2^53 may
		/// round. Example: 7 % 2.25 = 0.25, and the long cast truncates toward zero to 0. A 0.0
		/// divisor raises no exception; the remainder is NaN before the conversion.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, long[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				// The double sentinel is matched with ==, so a row is null only when it is exactly
				// equal to that value.
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullLong2 = Return.NullValue.Int64Value;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullLong2;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The fractional part is dropped on conversion. Example: 10 % 4.5 = 1.0 gives 1, and 10 %
		/// 3.5 = 3.0 gives 3.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, int[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullInt = Return.NullValue.IntValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullInt;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The floating remainder is truncated toward zero and then narrowed to short.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, short[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullShort = Return.NullValue.ShortValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullShort;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The floating remainder is truncated toward zero and narrowed to sbyte.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullSByte = Return.NullValue.SByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullSByte;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The floating remainder is truncated toward zero and narrowed to byte.
		/// </summary>
		internal override void Combine(long[] col1, double[] col2, byte[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullByte = Return.NullValue.ByteValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullByte;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder is converted to ushort and then to char, so the fraction is dropped before
		/// the code unit is formed. Example: 100 % 30.5 = 8.5, which becomes code unit 8.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, char[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullChar = Return.NullValue.CharValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullChar;
					else
						res[i] = (char)((ushort)(col1[i] % col2[i]));
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (char)((ushort)(col1[i] % col2[i]));
		}
		/// <summary>
		/// Keeps the full floating remainder, including any fraction. Example: -7 % 2.0 = -1.0, and
		/// 7 % 2.5 = 2.0.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, double[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullDouble2 = Return.NullValue.DoubleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullDouble2;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder is computed in double and then rounded to float precision.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, float[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullSingle = Return.NullValue.SingleValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullSingle;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The double remainder is converted to decimal. A NaN from a 0.0 divisor, or an
		/// out-of-range value, makes that conversion throw OverflowException.
		/// </summary>
		internal override void Compute(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullDouble = a2Null ? Arg2.NullValue.DoubleValue : 0.0;
				var nullDecimal = Return.NullValue.DecimalValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullDouble == col2[i])
						res[i] = nullDecimal;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Both operands are float here, so col1 is converted to float first, and longs above
		/// 16777216 may round. Example: 10 % 4.0f = 2.0f, stored as 2. The long cast truncates any
		/// fraction toward zero.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, long[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				// The 0.0f fallback keeps the sentinel typed float, so it compares directly with
				// col2 elements.
				var nullSingle = a2Null ? Arg2.NullValue.SingleValue : 0.0f;
				var nullLong2 = Return.NullValue.Int64Value;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullSingle == col2[i])
						res[i] = nullLong2;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The float remainder is truncated toward zero and narrowed to int.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, int[] res, int count)
		{
			if (IsNullable)
			{
				var a1Null = Arg1.AllowNull;
				var a2Null = Arg2.AllowNull;
				var nullLong = a1Null ? Arg1.NullValue.Int64Value : 0;
				var nullSingle = a2Null ? Arg2.NullValue.SingleValue : 0.0f;
				var nullInt = Return.NullValue.IntValue;
				for (int i = 0; i < count && !IsCanceled; i++)
				{

					if (a1Null && nullLong == col1[i] || a2Null && nullSingle == col2[i])
						res[i] = nullInt;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !IsCanceled; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}
		#endregion // long

	}
}
