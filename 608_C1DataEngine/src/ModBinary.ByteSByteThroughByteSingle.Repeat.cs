/*
 * Computes the element-wise remainder of a byte column divided by a second column of sbyte, byte,
 * char, double or float, and converts each result to the element type of the result column. Every
 * Op overload follows the same pattern. When the inherited _allowNull flag is set, the overload
 * reads each operand column's AllowNull flag and sentinel NullValue once before its loop. It then
 * writes the result column's sentinel for any row where a nullable operand holds its sentinel, and
 * writes col1[i] % col2[i] cast to the result type for every other row. When _allowNull is clear,
 * no sentinel tests are made, and both loops check _cancelled before each row.
 */
using System.Reflection;
using SmartAssembly.Attributes;


namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Byte divided by sbyte, stored as sbyte. Both operands are promoted to int, and the
		/// remainder takes the sign of the dividend, which as a byte is never negative: 200 % -7
		/// and 200 % 7 both give 4. Because the divisor's magnitude is at most 128, the remainder
		/// is at most 127, so the sbyte cast never changes it.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
		  // With _allowNull set, each row costs up to two sentinel comparisons. With it clear, the
		  // else branch below computes every row with no sentinel test at all.
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            // For a non-nullable column the sentinel becomes 0, but that 0 is never compared,
            // because the isNullable guard in the row test short-circuits first. A real 0 in such
            // a column is treated as data.
            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    // The result sentinel is read once outside the loop, like the operand sentinels, so
		    // each row compares only locals.
		    var resultNullValue = _resultColumn.NullValue.sbyteValue;
            // _cancelled is re-read before every row. A cancellation ends the loop early and
            // leaves res[i..count) holding whatever it held before.
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				// && binds tighter than ||, so a row is null when col1 is nullable and holds its
				// sentinel, or when col2 is nullable and holds its sentinel. A null row skips the
				// remainder, so a zero divisor that is also col2's sentinel never reaches %.
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  // A zero divisor that is not a null sentinel makes the integer % throw
 				  // DivideByZeroException, and the pass stops at that row.
 				  res[i] = (sbyte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  // This path runs no sentinel tests, so every row up to count, or up to cancellation,
			  // is computed, and a 0 in col2 throws here as well.
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (sbyte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Byte divided by sbyte, stored as byte. The int remainder lies between 0 and 127 (for
		/// example 255 % -100 = 55), so the byte cast keeps it unchanged.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    var resultNullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				// The row test is the same as in every overload. Only the sentinel member read
				// above (byteValue, sbyteValue and so on) changes with the array types.
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (byte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (byte)(col1[i] % col2[i]);
			  }
		  }
        }
		/// <summary>
		/// Stored as char, a remainder r between 0 and 127 becomes the character with code r. For
		/// example, 65 % 100 = 65 gives 'A'.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    var resultNullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (char)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (char)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as double, the remainder is computed in int and only then widened. So 7 % 2
		/// stores 1.0 and never a fractional value; the float and decimal overloads for integer
		/// divisors behave the same way.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    var resultNullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (double)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (double)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as float, every possible remainder from 0 to 127 is exact.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    var resultNullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (float)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (float)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as decimal, the int remainder converts exactly. The result sentinel is a decimal
		/// read once before the loop.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
		    var resultNullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (decimal)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (decimal)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Byte divided by byte, stored as long. Both operands are promoted to int, so the
		/// remainder lies between 0 and 254 (for example 250 % 7 = 5) and widens to long unchanged.
		/// A 0 in col2 that is not flagged as null throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            // Both sentinels are bytes here, so each half of the row test compares two bytes after
            // promotion to int.
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (long)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (long)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as int, the cast does not change the int remainder; for example, 100 % 30 stores
		/// 10.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (int)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (int)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as short, the range 0 to 254 fits, so no value changes.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (short)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (short)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as sbyte, remainders above 127 wrap in the default unchecked context. For
		/// example, 200 % 201 = 200 is stored as -56, while remainders up to 127 keep their value.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (sbyte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (sbyte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as byte, the remainder is below the divisor and at most 254, so the cast never
		/// alters it; for example, 255 % 255 = 0.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (byte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (byte)(col1[i] % col2[i]);
			  }
		  }
        }
		/// <summary>
		/// Stored as char, a remainder r becomes the character with code r; for example, 200 % 201
		/// yields code 200.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (char)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (char)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as double, integer remainder comes first and widening second; for example, 9 % 4
		/// stores 1.0.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (double)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (double)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as float, every remainder from 0 to 254 is exactly representable.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (float)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (float)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as decimal, the int remainder converts exactly.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
		    var resultNullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (decimal)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (decimal)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Byte divided by char. The char divisor is promoted to its UTF-16 code as an int, so 100
		/// % 'A' is 100 % 65 = 35. A '\0' divisor that is not the column's sentinel throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            // The char sentinel is compared with col2[i] as a char, so only the exact code counts
            // as null.
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (long)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (long)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as int, the remainder is at most the dividend, because the divisor can exceed
		/// 255. For example, 200 % 1000 = 200.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (int)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (int)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as short, remainders from 0 to 255 fit without change.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (short)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (short)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as sbyte, a remainder above 127 wraps in the default unchecked context. For
		/// example, 128 % 1000 = 128 is stored as -128.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (sbyte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (sbyte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as byte, the remainder never exceeds the byte dividend, so the cast keeps it.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (byte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (byte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as char, the result is the character whose code is the remainder; for example, 66
		/// % 'z' (122) gives 66, which is 'B'.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (char)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (char)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as double, the int remainder is widened after the integer %, so no fraction
		/// appears.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (double)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (double)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as float, remainders up to 255 are exact.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (float)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (float)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as decimal, the int remainder converts exactly.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
		    var resultNullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (decimal)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (decimal)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Byte divided by double. The byte is promoted to double, and % becomes a floating
		/// remainder that keeps any fraction; for example, 10 % 2.75 = 1.75. The long cast
		/// truncates toward zero and stores 1. A 0.0 divisor does not throw but yields NaN before
		/// the cast.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            // The double sentinel is matched with ==, so it must equal col2[i] exactly. Equality
            // with NaN is always false, so a NaN sentinel never matches.
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				// If the sentinel is 2.0, a value of 2.0000001 is still computed rather than
				// treated as null.
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (long)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (long)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as int, the floating remainder is truncated toward zero. For example, 200 % 0.75
		/// = 0.5 is stored as 0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (int)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (int)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as short, a finite remainder is at most the byte dividend, so after truncation it
		/// fits.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.shortValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (short)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (short)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as sbyte after truncation toward zero; for example, 100 % 30.5 = 8.5 is stored as
		/// 8.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.sbyteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (sbyte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (sbyte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as byte after truncation; for example, 255 % 100.5 = 54.0 is stored as 54.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.byteValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (byte)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (byte)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as char, the truncated remainder becomes a character code; for example, 70 %
		/// 100.0 = 70.0 gives 'F'.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.charValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (char)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (char)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as double, the floating remainder is kept with its fraction. For example, 10 %
		/// 2.75 stores 1.75, and a 0.0 divisor stores NaN.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.doubleValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  // The double cast does not change the value, because the remainder is already a
 				  // double.
 				  res[i] = (double)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (double)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as float, the double remainder is rounded to the nearest float. 1.75 stays exact,
		/// but a value such as 0.1 is rounded.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.floatValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (float)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (float)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as decimal through the explicit double-to-decimal conversion. For example, 10 %
		/// 2.75 gives 1.75m. A NaN from a 0.0 divisor that is not a sentinel makes that conversion
		/// throw OverflowException.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.doubleValue : (double)0;
		    var resultNullValue = _resultColumn.NullValue.decimalValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (decimal)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (decimal)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Byte divided by float. The byte is promoted to float, and the remainder is computed in
		/// float precision and then truncated to long. For example, 10 % 2.75f = 1.75f is stored as
		/// 1. The float sentinel is matched exactly, as in the double overloads.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            // A non-nullable float column gets 0f here, which the isNullable guard keeps from ever
            // being compared.
            var nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : (float)0;
		    var resultNullValue = _resultColumn.NullValue.longValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (long)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (long)(col1[i] % col2[i]);
			  }
		  }
		}
		/// <summary>
		/// Stored as int after truncation toward zero; for example, 9 % 2.5f = 1.5f is stored as 1.
		/// A 0f divisor produces NaN before the cast instead of throwing.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
		  if (_allowNull)
		  {
            var isNullable1 = _columns[0].AllowNull;
            var isNullable2 = _columns[1].AllowNull;

            var nullValue1 = isNullable1 ? _columns[0].NullValue.byteValue : (byte)0;
            var nullValue2 = isNullable2 ? _columns[1].NullValue.floatValue : (float)0;
		    var resultNullValue = _resultColumn.NullValue.intValue;
            for (int i = 0; i < count && !_cancelled; i++)
			  {
				// As in every overload, a row whose nullable operand holds its sentinel gets the
				// int result sentinel and skips the float remainder.
				if (isNullable1 && nullValue1 == col1[i] || isNullable2 && nullValue2 == col2[i])
				{
					res[i] = resultNullValue;
				}
				else
				 {
 				  res[i] = (int)(col1[i] % col2[i]);
				 }
			  }
		  }
		  else
		  {
			  // Without null handling, each row is divided even when col2 holds 0f.
			  for (int i = 0; i < count && !_cancelled; i++)
		  	  {
			  	  res[i] = (int)(col1[i] % col2[i]);
			  }
		  }
		}
	}
}
