/*
 * Subtracts a second column from a first column of double values, row by row, and writes each
 * difference into a result array of a chosen numeric or char type. The second column holds sbyte,
 * byte, char, double or float values. Each Op overload is picked by the caller through the static
 * types of the three arrays, and all share one shape. When _allowNull is set, a row whose operand
 * equals its column's null sentinel gets the result column's sentinel; otherwise every row is
 * computed directly. The overloads read shared state (_allowNull, _columns[0], _columns[1] and
 * _resultColumn) and never modify it.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.Common;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;


namespace C1.DataEngine
{
//	***************************************************
//	**** **** Two Argument Numeric functions
//	***************************************************
	
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class SubtractBinary : BinaryOperation
	{
		// Result Function long Versions
		internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
			// The null-aware branch runs only when _allowNull is set. Otherwise the else branch
			// subtracts every row with no sentinel checks, so a sentinel value stored in an input
			// column is treated as an ordinary number there.
			if(_allowNull)
			{
				// Flags and sentinels are read once before the loop rather than per row.
				// _columns[0] describes col1 and _columns[1] describes col2, so callers must pass
				// the arrays in that order.
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				// When a column does not allow nulls, this placeholder 0 is never compared,
				// because the && in the loop test short-circuits on the false flag. A real value
				// of 0 is therefore not mistaken for null.
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// A null row becomes the result column's own sentinel, which is independent of the
				// two input sentinels.
				long nullval = _resultColumn.NullValue.longValue;
				{
					// Rows 0 to count-1 are processed, and count 0 writes nothing. If any array is
					// shorter than count, an IndexOutOfRangeException is thrown partway through,
					// and the rows already written stay changed.
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							// A null in either operand is enough to make the result null; both
							// operands do not need to be null.
							res[i] = nullval;
						}
						else
						{
							// The sbyte is widened exactly to double and the subtraction runs in
							// double; the cast then truncates toward zero. For example, 10.9 -
							// (sbyte)-3 = 13.9 gives 13, and 2.5 - 5 = -2.5 gives -2. For NaN, or
							// outside the long range, the default unchecked cast yields an
							// unspecified value.
							res[i] = (long)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// This is the same formula as the null-aware branch, without the per-row
				// comparisons.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function int Versions
		internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
			// This overload follows the long version step by step; only the result type and its
			// sentinel accessor differ.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The int sentinel comes from intValue, so the result column's NullValue must have
				// been set up for an int column.
				int nullval = _resultColumn.NullValue.intValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Truncation toward zero applies here too: 7.99 - 3 = 4.99 gives 4.
							// Differences outside the int range give an unspecified value under
							// the unchecked cast, not an exception.
							res[i] = (int)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// No null handling here; every row in 0..count-1 is overwritten.
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function short Versions
		internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
			// This is the short-result variant of the same pattern.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The short sentinel is read through shortValue, matching the element type of res.
				short nullval = _resultColumn.NullValue.shortValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Only differences from -32768 to 32767 after truncation convert
							// exactly. For example, 100.5 - (sbyte)-20 = 120.5 gives 120.
							res[i] = (short)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Rows are written in index order with no comparisons.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function sbyte Versions
		internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			// This is the sbyte-result variant, where the narrow range makes truncation and range
			// limits matter most.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The result sentinel is an sbyte, so it must itself lie in -128..127.
				sbyte nullval = _resultColumn.NullValue.sbyteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Exact results need the truncated difference within -128..127. For
							// example, 100.0 - (sbyte)-27 = 127 fits, while 100.0 - (sbyte)-50 =
							// 150 does not and yields an unspecified sbyte.
							res[i] = (sbyte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same cast as above, applied to every row.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function byte Versions
		internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			// This is the byte-result variant; the result range is 0..255.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The byte sentinel is taken from byteValue of the result column.
				byte nullval = _resultColumn.NullValue.byteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Negative differences fall outside the byte range. For example, 1.0 -
							// 2 = -1 yields an unspecified byte, while 200.7 - 1 = 199.7 gives
							// 199.
							res[i] = (byte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// This is the unchecked byte conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function char Versions
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			// This is the char-result variant; the numeric difference is turned into a UTF-16 code
			// unit.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The null row receives the result column's charValue sentinel.
				char nullval = _resultColumn.NullValue.charValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The truncated difference becomes the code unit with that number. For
							// example, 70.0 - 5 = 65 gives 'A'. Values outside 0..65535 give an
							// unspecified char.
							res[i] = (char)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same char conversion, with no null checks.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function double Versions
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			// This is the double-result variant; no narrowing happens, so only double rounding
			// affects the value.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The result sentinel is a double, and it is written unchanged into null rows.
				double nullval = _resultColumn.NullValue.doubleValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The cast is an identity conversion. The value is the plain double
							// difference, such as 0.75 - 1 = -0.25.
							res[i] = (double)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row gets the raw double difference.
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function float Versions
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			// This is the float-result variant; the double difference is narrowed to single
			// precision.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The float sentinel is read through floatValue.
				float nullval = _resultColumn.NullValue.floatValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The conversion rounds to the nearest float, so 0.1 - 0 stores the
							// float closest to 0.1. Magnitudes beyond the float range become
							// infinity.
							res[i] = (float)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same rounding conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function decimal Versions
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// This is the decimal-result variant; unlike the integral casts, this conversion can
			// throw.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				sbyte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The decimal sentinel is read through decimalValue of the result column.
				decimal nullval = _resultColumn.NullValue.decimalValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The explicit double-to-decimal conversion throws OverflowException
							// for NaN, infinity or magnitudes above the decimal range, which stops
							// the loop with earlier rows already written. For example, 1.5 - 1 =
							// 0.5 gives 0.5m.
							res[i] = (decimal)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion, so the same exception applies when nulls are not checked.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
				
		// Result Function long Versions
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			// The byte-operand group starts here. Col2 holds byte values, and the control flow
			// matches the sbyte group.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				// The col2 sentinel is read as a byte. Its placeholder (byte)0 is unused when the
				// column does not allow nulls.
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				long nullval = _resultColumn.NullValue.longValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							// Either operand matching its sentinel gives the long null value.
							res[i] = nullval;
						}
						else
						{
							// The byte widens exactly to double before subtracting. For example,
							// 300.2 - (byte)255 = 45.2 gives 45.
							res[i] = (long)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// This is the unconditional path; byte values are never negative, so col2 only
				// ever lowers col1 or leaves it unchanged.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function int Versions
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			// This is the int result for a byte operand; the structure is the same.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The int sentinel is used for null rows.
				int nullval = _resultColumn.NullValue.intValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, -0.5 - (byte)10 = -10.5 truncates toward zero to -10.
							res[i] = (int)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row is computed with no sentinel checks.
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function short Versions
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			// This is the short result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The short sentinel comes from shortValue.
				short nullval = _resultColumn.NullValue.shortValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The result is exact only within -32768..32767 after truncation.
							res[i] = (short)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function sbyte Versions
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			// This is the sbyte result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The sbyte sentinel is used for null rows.
				sbyte nullval = _resultColumn.NullValue.sbyteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 130.0 - (byte)5 = 125 fits in sbyte, while 200.0 -
							// (byte)5 = 195 exceeds 127 and yields an unspecified value.
							res[i] = (sbyte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same unchecked conversion without null tests.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function byte Versions
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			// This is the byte result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The byte sentinel is the value written for a null row.
				byte nullval = _resultColumn.NullValue.byteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 255.0 - (byte)255 = 0 gives 0, and 10.0 - (byte)20 =
							// -10 is out of range.
							res[i] = (byte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row is converted the same way.
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function char Versions
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			// This is the char result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The char sentinel is taken from the result column.
				char nullval = _resultColumn.NullValue.charValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 100.0 - (byte)3 = 97 gives 'a'.
							res[i] = (char)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same char conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function double Versions
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			// This is the double result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The double sentinel is the value for null rows.
				double nullval = _resultColumn.NullValue.doubleValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The double difference is stored as computed.
							res[i] = (double)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// No narrowing and no null checks.
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function float Versions
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			// This is the float result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The float sentinel is read through floatValue.
				float nullval = _resultColumn.NullValue.floatValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The double difference is rounded to the nearest float.
							res[i] = (float)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same rounding for every row.
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function decimal Versions
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			// This is the decimal result for a byte operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				byte nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.byteValue : (byte)0;
				// The decimal sentinel is used for null rows.
				decimal nullval = _resultColumn.NullValue.decimalValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// NaN, infinity or out-of-range values in col1 make this conversion
							// throw OverflowException.
							res[i] = (decimal)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion, so the same exception applies without null checks.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
				
		// Result Function long Versions
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			// The char-operand group starts here. Col2 characters take part through their numeric
			// code.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				// The char placeholder '\0' is used only when col2 does not allow nulls, and is
				// then never compared.
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				long nullval = _resultColumn.NullValue.longValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							// A null in either column gives the long sentinel.
							res[i] = nullval;
						}
						else
						{
							// The char widens to double as its code-unit number. For example,
							// 100.0 - 'A' (65) = 35 gives 35.
							res[i] = (long)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Each row uses the same code-unit arithmetic.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function int Versions
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			// This is the int result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The int sentinel fills null rows.
				int nullval = _resultColumn.NullValue.intValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 50.0 - '0' (48) = 2 gives 2, which turns a digit
							// character offset into a number.
							res[i] = (int)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same computation without null tests.
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function short Versions
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			// This is the short result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The short sentinel comes from shortValue.
				short nullval = _resultColumn.NullValue.shortValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Char codes up to 65535 can push the difference below -32768, which
							// gives an unspecified short.
							res[i] = (short)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same unchecked conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function sbyte Versions
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			// This is the sbyte result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The sbyte sentinel is used for null rows.
				sbyte nullval = _resultColumn.NullValue.sbyteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 200.0 - 'd' (100) = 100 fits in sbyte.
							res[i] = (sbyte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion with no null checks.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function byte Versions
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			// This is the byte result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The byte sentinel fills null rows.
				byte nullval = _resultColumn.NullValue.byteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 300.0 - 'Z' (90) = 210 gives 210.
							res[i] = (byte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row is converted the same way.
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function char Versions
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			// This is the char result for a char operand: a character shifted by a double amount.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The char sentinel from the result column marks null rows.
				char nullval = _resultColumn.NullValue.charValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, col1 = 32.0 and col2 = 'a' (97) give -65, which is out
							// of range. Col1 = 200.0 and col2 = 'A' give 135, the code unit 135.
							res[i] = (char)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same char conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function double Versions
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			// This is the double result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The double sentinel is used for null rows.
				double nullval = _resultColumn.NullValue.doubleValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 65.5 - 'A' = 0.5 is stored exactly.
							res[i] = (double)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// No conversion beyond double arithmetic.
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function float Versions
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			// This is the float result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The float sentinel fills null rows.
				float nullval = _resultColumn.NullValue.floatValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The double difference is rounded to the nearest float.
							res[i] = (float)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same rounding for every row.
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function decimal Versions
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			// This is the decimal result for a char operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				char nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.charValue : '\0';
				// The decimal sentinel is used for null rows.
				decimal nullval = _resultColumn.NullValue.decimalValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Col1 values of NaN or infinity make this throw OverflowException;
							// ordinary results such as 66.25 - 'A' give 1.25m.
							res[i] = (decimal)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion without null tests.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
				
		// Result Function long Versions
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			// The double-operand group starts here. Both columns are double, so both sentinels are
			// compared as doubles.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				// The placeholder 0.0 is ignored unless col2 allows nulls; a real 0.0 is then an
				// ordinary value.
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				long nullval = _resultColumn.NullValue.longValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							// Either sentinel match gives the long null value.
							res[i] = nullval;
						}
						else
						{
							// For example, 5.25 - 7.75 = -2.5 truncates to -2.
							res[i] = (long)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same subtraction and cast for every row.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function int Versions
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			// This is the int result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The int sentinel marks null rows.
				int nullval = _resultColumn.NullValue.intValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 1e10 - 0 exceeds the int range and yields an
							// unspecified value.
							res[i] = (int)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// No null checks on this path.
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function short Versions
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			// This is the short result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The short sentinel fills null rows.
				short nullval = _resultColumn.NullValue.shortValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Truncation applies: 3.9 - 0.95 = 2.95 gives 2.
							res[i] = (short)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function sbyte Versions
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			// This is the sbyte result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The sbyte sentinel is used for null rows.
				sbyte nullval = _resultColumn.NullValue.sbyteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Only truncated differences within -128..127 convert exactly.
							res[i] = (sbyte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion with no null checks.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function byte Versions
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			// This is the byte result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The byte sentinel marks null rows.
				byte nullval = _resultColumn.NullValue.byteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 9.5 - 0.5 = 9 gives 9, while a negative difference
							// gives an unspecified byte.
							res[i] = (byte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row is converted the same way.
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function char Versions
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			// This is the char result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The char sentinel fills null rows.
				char nullval = _resultColumn.NullValue.charValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 98.4 - 1.2 = 97.2 truncates to 97, which is 'a'.
							res[i] = (char)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same char conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function double Versions
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			// This is the double result for two double operands: a plain element-wise difference.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The double sentinel marks null rows.
				double nullval = _resultColumn.NullValue.doubleValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The cast is an identity conversion; standard double rounding
							// applies, so 0.3 - 0.1 is not exactly 0.2.
							res[i] = (double)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row gets the raw difference.
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function float Versions
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			// This is the float result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The float sentinel fills null rows.
				float nullval = _resultColumn.NullValue.floatValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Rounded to the nearest float; magnitudes beyond the float range
							// become infinity.
							res[i] = (float)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same rounding for every row.
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function decimal Versions
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			// This is the decimal result for two double operands.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				double nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.doubleValue : 0.0;
				// The decimal sentinel is used for null rows.
				decimal nullval = _resultColumn.NullValue.decimalValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// Subtracting two infinities gives NaN, and any NaN or infinite
							// difference makes this cast throw OverflowException.
							res[i] = (decimal)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion without null checks.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
				
		// Result Function long Versions
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			// The float-operand group starts here. Col2 holds float values; this group provides
			// results of long, int, short, sbyte, byte and char.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				// The col2 sentinel is compared as a float against float elements, so only an
				// exact float match counts as null.
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				long nullval = _resultColumn.NullValue.longValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							// A null in either column gives the long sentinel.
							res[i] = nullval;
						}
						else
						{
							// The float widens exactly to double, so 2.5 - 0.5f = 2.0 gives 2.
							res[i] = (long)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same widening and truncation for every row.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function int Versions
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			// This is the int result for a float operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				// The int sentinel fills null rows.
				int nullval = _resultColumn.NullValue.intValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 10.0 - 2.75f = 7.25 truncates to 7.
							res[i] = (int)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// No null checks on this path.
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function short Versions
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			// This is the short result for a float operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				// The short sentinel marks null rows.
				short nullval = _resultColumn.NullValue.shortValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// The result is exact only within -32768..32767 after truncation.
							res[i] = (short)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row is converted the same way.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function sbyte Versions
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			// This is the sbyte result for a float operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				// The sbyte sentinel fills null rows.
				sbyte nullval = _resultColumn.NullValue.sbyteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 0.0 - 1.5f = -1.5 truncates to -1.
							res[i] = (sbyte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion with no null checks.
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function byte Versions
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			// This is the byte result for a float operand.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				// The byte sentinel is used for null rows.
				byte nullval = _resultColumn.NullValue.byteValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 255.9 - 0.5f = 255.4 gives 255, and anything below 0 is
							// out of range.
							res[i] = (byte)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Same conversion for every row.
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
				
				
		// Result Function char Versions
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			// This is the char result for a float operand, the last overload in this group.
			if(_allowNull)
			{
				bool col1HasNullCol = _columns[0].AllowNull;
				bool col2HasNullCol = _columns[1].AllowNull;
				double nullvalCol1 = col1HasNullCol ? _columns[0].NullValue.doubleValue : 0.0;
				float nullvalCol2 = col2HasNullCol ? _columns[1].NullValue.floatValue : 0f;
				// The char sentinel marks null rows.
				char nullval = _resultColumn.NullValue.charValue;
				{
					for (int i = 0; i < count; i++)
						if((col1HasNullCol && nullvalCol1 == col1[i])|| (col2HasNullCol && nullvalCol2 == col2[i]))
						{
							res[i] = nullval;
						}
						else
						{
							// For example, 66.0 - 1.0f = 65 gives 'A'.
							res[i] = (char)(col1[i] - col2[i]);
						}
				}
			}
			else
			{
				// Every row in 0..count-1 is written with the same char conversion.
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
	}
}
