/*
 * Fills a result array with the element-wise differences of two typed source arrays, with one Op
 * overload for each pairing of source element types and result element type, each touching only
 * the first count entries. Every overload branches once on _allowNull. When it is set, the
 * overload reads each source column's AllowNull flag and NullValue from _columns[0] and
 * _columns[1], and the result column's NullValue from _resultColumn, then writes the result
 * sentinel wherever a source element equals its own column's sentinel. When it is clear, every
 * pair is subtracted with no checks. Each difference is computed in the operands' promoted type
 * and narrowed only by the final cast, except in the decimal-source overloads, which first cast
 * col2 to short.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Data.Common;
using System.Xml.Serialization;
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents the element-wise subtraction of two columns.
	/// </summary>
	/// <remarks>
	/// <p>Where null values are allowed, a result element is set to the result column's
	/// null value whenever either source element equals its column's null value.</p>
	/// </remarks>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{

		/// <summary>
		/// Subtracts the two data sets
		/// </summary>
		/// <param name="col1">First data set</param>
		/// <param name="col2">Second data set</param>
		/// <param name="res">Results set</param>
		/// <param name="count">Number of elements to process</param>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			// The sentinels are read once, before the loop. _columns[0] must describe col1 and
			// _columns[1] must describe col2, because each sentinel is compared only against its
			// own array.
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				// When a source column disallows nulls, its sentinel falls back to 0. That value
				// is never compared, because the loop tests the allowNulls flag first, so a real 0
				// in that column is still subtracted normally.
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				// The result sentinel is read through the accessor that matches res's element
				// type, so the result column's NullValue has to hold a long here.
				var nullValue = _resultColumn.NullValue.longValue;
				// count bounds the loop. With count at 0 or below, nothing is written; col1, col2
				// and res must each hold at least count elements, or indexing throws
				// IndexOutOfRangeException.
				for (int i = 0; i < count; i++)
				{
					// The test short-circuits, so once col1[i] matches, col2[i] is not read. The
					// second check is exact double equality: with a sentinel of 2, an element of
					// 2.0000001 counts as a value and is subtracted.
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				// The short is promoted to double and the cast truncates toward zero. For example,
				// 5 - 2.7 = 2.3 gives 2, and 2 - 5.5 = -3.5 gives -3.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Uses the same path as the long overload. An in-range double difference is truncated into
		/// int, so 100 - 0.5 = 99.5 gives 99. A difference outside the int range throws in a
		/// checked context and is unspecified in an unchecked one.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The double difference is truncated into short. For example, 300 - 0.25 = 299.75 gives
		/// 299.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Only truncated differences from -128 to 127 convert intact. For example, 120 - (-7.9) =
		/// 127.9 gives 127.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Only truncated differences from 0 to 255 fit a byte. For example, 3 - 1.5 = 1.5 gives 1.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The double difference goes through ushort before becoming char, so res holds the UTF-16
		/// code unit equal to the truncated difference. For example, 70 - 5.0 = 65 gives 'A'.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// No narrowing happens here: a short converts to double exactly, so the fraction is kept,
		/// and 5 - 2.7 stores 2.3 up to double rounding.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The difference is computed in double and then rounded to the nearest float, so digits
		/// beyond float precision are lost.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Converting the double difference to decimal throws OverflowException for NaN, for
		/// infinity, or for a magnitude beyond decimal's range.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.doubleValue : 0;
				var nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Here col1 is promoted to float rather than double, so the difference carries only float
		/// precision before truncation. For example, 5 - 2.5f = 2.5f gives 2.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				// The col2 sentinel is compared as a float, so the column's NullValue must have
				// been stored through its float accessor for matches to occur.
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// Both checks use exact equality in their own types. A float element that
					// differs from the sentinel in its last bit is treated as a value.
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The float difference is truncated toward zero into int. For example, -3 - 0.75f = -3.75f
		/// gives -3.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The float difference is truncated into short. For example, 1000 - 0.5f = 999.5f gives
		/// 999.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The float difference is truncated into sbyte. For example, 10 - 2.5f = 7.5f gives 7; the
		/// result is intact only from -128 to 127.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The float difference is truncated into byte. For example, 200 - 0.9f = 199.1f gives 199;
		/// the result is intact only from 0 to 255.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// As in the double-source char overload, the float difference passes through ushort before
		/// becoming char. For example, 66 - 1f gives 'A'.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The subtraction still happens in float, and only its result is widened. So 1 - 0.1f
		/// stores the double value of the float nearest 0.9, not 0.9 itself.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The float difference is stored directly; the explicit cast leaves it unchanged.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Converting the float difference to decimal throws OverflowException for NaN, for
		/// infinity, or for an out-of-range magnitude.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.floatValue : 0;
				var nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// col2[i] is cast to short first. That cast truncates the decimal toward zero and throws
		/// OverflowException outside -32768 to 32767. The two shorts are then subtracted as int, so
		/// 10 - 3.7m gives 10 - 3 = 7.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				// Decimal equality compares numeric value and ignores scale, so 1.0m and 1.00m
				// both match a sentinel of 1m.
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					// The null check uses the untruncated decimal element. A col2 value of 3.2m
					// therefore does not match a sentinel of 3m, even though it would be
					// subtracted as 3.
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// The int difference of two shorts always fits in int, so the outer cast leaves it
		/// unchanged. For example, 10 - 3.7m stores 7.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// The int difference can range from -65535 to 65535 before being narrowed. In an unchecked
		/// context, -30000 - 10000m = -40000 is stored as 25536.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// After col2 is truncated, the int difference is narrowed to sbyte. For example, 5 - 2.9m
		/// becomes 5 - 2 = 3.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// A negative difference wraps in an unchecked context. For example, 1 - 2m = -1 is stored
		/// as 255.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// Unlike the float and double char overloads, the int difference is cast straight to char
		/// with no ushort step. For example, 66 - 1m gives 65, which is 'A'.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// Unlike the integral-result overloads, col2 is not truncated here. col1 is promoted to
		/// decimal, and the exact decimal difference is converted to double, so 10 - 3.7m gives
		/// 6.3.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// This overload truncates col2 to short, as the integral-result overloads do. So 10 - 3.7m
		/// stores 7f, not 6.3f.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] - (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - (short)col2[i]);
			}
		}
		/// <summary>
		/// The subtraction is exact in decimal and the cast is an identity, so 10 - 3.7m stores
		/// 6.3m. Decimal overflow throws OverflowException.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.shortValue : (short)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.decimalValue : 0m;
				var nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// col1 is promoted to long and the difference is computed in long. In an unchecked
		/// context, a result beyond the long range wraps: 0 - long.MinValue stays long.MinValue.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				// The sbyte sentinel is compared only with sbyte elements, and the long sentinel
				// only with long elements. A column that disallows nulls gets a 0 placeholder that
				// the loop never reads.
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, only the low 32 bits of the long difference are kept. For
		/// example, 1 - 4294967297 = -4294967296 becomes 0.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, only the low 16 bits are kept. For example, 1 - 65535 = -65534
		/// becomes 2.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, only the low 8 bits are kept. For example, 0 - 128 = -128 fits,
		/// while 0 - 129 = -129 becomes 127.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, only the low 8 bits are kept. For example, 3 - 5 = -2 is stored
		/// as 254.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The low 16 bits of the long difference become a UTF-16 code unit. For example, 70 - 5
		/// gives 'A'.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The long difference converts implicitly to double, which is exact only up to 2^53 in
		/// magnitude. Larger differences are rounded to the nearest double.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The long difference converts implicitly to float, which is exact only up to 2^24 in
		/// magnitude. For example, 0 - 16777217 stores -16777216.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Every long fits exactly in decimal, so the difference is stored without loss.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.longValue : 0L;
				var nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// The difference is computed in int and widened only afterwards. So in an unchecked
		/// context, 0 - int.MinValue stores int.MinValue rather than 2147483648.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				// The int sentinel is compared only against col2's int elements. A 0 placeholder
				// is used when the column disallows nulls, and the flag test stops it from ever
				// matching.
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// Both operands promote to int, so the cast is an identity. In an unchecked context,
		/// overflow wraps: 1 - int.MinValue gives int.MinValue + 1.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, the int difference keeps its low 16 bits. For example, 0 -
		/// 40000 = -40000 becomes 25536.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, the int difference keeps its low 8 bits. For example, 100 -
		/// (-100) = 200 becomes -56.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}
		/// <summary>
		/// In an unchecked context, the int difference keeps its low 8 bits. For example, 2 - 3 =
		/// -1 becomes 255, and 0 - 256 becomes 0.
		/// </summary>
		internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}
		internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var src1 = _columns[0];
				var src2 = _columns[1];
				bool allowNulls0 = src1.AllowNull;
				bool allowNulls1 = src2.AllowNull;
				var nullValue0 = allowNulls0 ? src1.NullValue.sbyteValue : (sbyte)0;
				var nullValue1 = allowNulls1 ? src2.NullValue.intValue : 0;
				var nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if ((allowNulls0 && nullValue0 == col1[i]) || (allowNulls1 && nullValue1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] - col2[i]);
			}
		}
	}
}
