/*
 * Computes the element-wise remainder of two typed column buffers, storing col1[i] % col2[i] into
 * a result buffer of a chosen element type for the first count rows. Each Op overload handles one
 * combination of left, right and result array types, and overload resolution on those array types
 * selects one. When the inherited _allowNull flag is set, the null sentinels of both input columns
 * and of the result column are read once from _columns[0], _columns[1] and _resultColumn. Any row
 * whose operand equals its column's sentinel then receives the result sentinel instead of a
 * computed value. Each loop also tests _cancelled before every row, so a cancel stops the fill
 * partway and leaves the later res entries as they were.
 */
using System;

#region //	using SmartAssembly.Attributes;
namespace SmartAssembly.Attributes
{
	 /// <summary>
	 /// Marker attribute that can be applied only to classes; it declares no members, so applying
	 /// it only records its presence in metadata.
	 /// </summary>
	 [AttributeUsage(AttributeTargets.Class)]
	internal class DoNotObfuscateType : Attribute
	{
	}
   
}
#endregion

namespace C1.DataEngine
{
	/// <summary>
	/// Remainder operation built on BinaryOperation: in every overload col1 is the dividend, col2
	/// the divisor, and res[0] through res[count - 1] receive the results, so all three arrays must
	/// hold at least count entries.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Left values are long and right values are float, so each long is converted to float
		/// before the %, and the float remainder is then converted to decimal: 7 % 2.5f gives 2f,
		/// stored as 2m. A zero divisor yields NaN rather than an exception, and converting NaN to
		/// decimal throws OverflowException.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			// With _allowNull off, no sentinel is consulted and every row gets the computed
			// remainder; the else loop therefore runs without per-row comparisons.
			if (_allowNull)
			{
				// Flags and sentinels are read once, outside the loop, so the per-row test only
				// compares against locals.
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				// The 0 placeholder is never compared: when a column does not allow nulls, its
				// flag is false and the && in the row test short-circuits before reaching the
				// sentinel.
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.floatValue : 0;
				// The result sentinel is read as decimal to match res, and a null row receives it
				// unchanged.
				decimal rNullValue = _resultColumn.NullValue.decimalValue;

				// Because && binds tighter than ||, a row counts as null when the left column
				// allows nulls and matches its sentinel, or when the right column does; once
				// _cancelled is set, rows from that index on are not written.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				// Same arithmetic without sentinel checks, so a row whose value happens to equal a
				// sentinel is still divided normally.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The decimal divisor is truncated toward zero by the (long) cast before the %, so 10 %
		/// 3.9m computes 10 % 3 = 1, not 2.2. A divisor strictly between -1 and 1 becomes 0 and the
		/// % throws DivideByZeroException, and a divisor outside the long range makes the cast
		/// throw OverflowException.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				// The right sentinel is compared as a decimal against the untruncated value, so
				// 3.5m matches a sentinel of 3.5m but not one of 3m.
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				long rNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// The long remainder is narrowed to int. Its magnitude is below that of the truncated
		/// divisor and never above that of the dividend, so it fits whenever either of those fits
		/// int; otherwise, in an unchecked context, the low 32 bits are kept.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				int rNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (int)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// Narrowed to short: 100000 % 70000m gives 30000, which fits, while 200000 % 150000m gives
		/// 50000, which wraps to -15536 in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				short rNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (short)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The remainder takes the dividend's sign, so -7 % 3m gives -1, which sbyte holds; results
		/// outside -128..127 wrap in an unchecked context, e.g. 200 % 300m gives 200 and becomes
		/// -56.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte rNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (sbyte)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// Negative remainders do not fit byte: -7 % 3m gives -1, which an unchecked cast turns
		/// into 255, and 300 % 1000m gives 300, stored as 44.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				byte rNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (byte)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The remainder is stored as a UTF-16 code unit: 65 % 100m gives 65, stored as 'A'. In an
		/// unchecked context a negative remainder wraps, -1 becoming U+FFFF.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				char rNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (char)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The long remainder converts implicitly to double, so the stored value is always a whole
		/// number; it is exact while its magnitude is at most 2^53.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				double rNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// The implicit long-to-float conversion keeps 24 significant bits, so a remainder above
		/// 2^24 may be rounded: 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				float rNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % (long)col2[i];
			}
		}

		/// <summary>
		/// The integral remainder widens to decimal exactly for any long value; 10 % 3.9m still
		/// yields 1m because the divisor is truncated before the %.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.longValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.decimalValue : 0;
				decimal rNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (decimal)(col1[i] % (long)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % (long)col2[i]);
			}
		}

		/// <summary>
		/// The int dividend is widened to long, so the remainder is computed in 64 bits and always
		/// fits the long result, e.g. -9 % 4L = -1. A zero divisor on a non-null row throws
		/// DivideByZeroException at that row, after the earlier rows have already been written.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				// The sentinels keep their column types, nullValue1 as int and nullValue2 as long,
				// so each is compared in its own column's element type.
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				long rNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The magnitude of col1[i] % col2[i] never exceeds that of col1[i], so the 64-bit
		/// remainder always fits back into int and this cast keeps the value, e.g. 5 %
		/// 1000000000000L = 5.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				int rNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to short can wrap: 40000 % 50000L gives 40000, which becomes -25536 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				short rNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Remainders from -128 to 127 keep their value; 130 % 1000L gives 130, stored as -126 in
		/// an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				sbyte rNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Only results from 0 to 255 are kept as is: 300 % 1000L gives 300, stored as 44, and -5 %
		/// 7L gives -5, stored as 251, in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				byte rNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Only remainders from 0 to 65535 map to the same code unit; 65536 % 100000L gives 65536,
		/// which wraps to U+0000 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				char rNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Every remainder here lies within int range, and double represents all of those integers
		/// exactly, so no rounding occurs.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				double rNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// float represents integers exactly only up to 2^24, so a remainder such as 16777217 is
		/// stored as 16777216.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				float rNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The remainder converts to decimal exactly, and a null row receives the decimal result
		/// sentinel whatever the input sentinels' types are.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.longValue : 0;
				decimal rNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is computed in 32-bit int arithmetic and only then widened to long, so the
		/// stored value always lies within int range even though res is long.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				long rNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// No conversion takes place: operands and result are all int, and the sign follows the
		/// dividend, so 17 % 5 = 2, -17 % 5 = -2 and 17 % -5 = 2.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				int rNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Results outside -32768..32767 wrap: 70000 % 100000 gives 70000, stored as 4464 in an
		/// unchecked context.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				short rNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// For example, 255 % 256 = 255, which is stored as -1 in an unchecked context, while 100 %
		/// 256 keeps 100.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte rNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// For example, 1000 % 600 = 400, which is stored as 144 in an unchecked context; negative
		/// remainders also wrap, -1 becoming 255.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				byte rNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// For example, 97 % 200 = 97, stored as 'a'; a zero in col2 on a non-null row throws
		/// DivideByZeroException and stops the fill at that row.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				char rNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainder is integral before conversion, so 7 % 2 stores 1.0 and no fractional
		/// remainder can appear in res.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				double rNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Remainders stay within int range, but float keeps only 24 significant bits, so 123456789
		/// % 200000000 gives 123456789, stored as 123456792.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				float rNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The conversion to decimal is exact, and the result sentinel comes from _resultColumn, so
		/// a null in either input yields that value.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.intValue : 0;
				decimal rNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The short divisor is promoted to int, and since the remainder's magnitude is below the
		/// divisor's, at most 32768, every result lies within -32767..32767 before it is widened to
		/// long.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				long rNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The result fits int directly with no narrowing, e.g. 100000 % 7 = 5.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				int rNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Because the remainder's magnitude is below that of the short divisor, it always fits
		/// short, so this cast keeps the value.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				short rNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The result fits sbyte only when it lies in -128..127: 1000 % 300 gives 100, kept, while
		/// 1000 % 600 gives 400, stored as -112 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				sbyte rNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// For example, 513 % 1000 gives 513, stored as 1 in an unchecked context, and 513 % 256
		/// gives 1 directly.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				byte rNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Non-negative remainders are below 32768 and always fit char; in an unchecked context a
		/// negative remainder from a negative col1[i] wraps to a code unit from U+8001 to U+FFFF.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				char rNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The remainders lie within -32767..32767, and double represents all of them exactly.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				double rNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The remainders are below 32768 in magnitude, well inside float's exact-integer range, so
		/// no rounding occurs.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool valueIsNull2 = _columns[1].AllowNull;
				var nullValue1 = allowNull ? _columns[0].NullValue.intValue : 0;
				var nullValue2 = valueIsNull2 ? _columns[1].NullValue.shortValue : 0;
				float rNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// (v1 == NullValue1) || (v2 == NullValue2) ? NullValue : (result)v1 % v2
					if (allowNull && nullValue1 == col1[i] || valueIsNull2 && nullValue2 == col2[i])
						res[i] = rNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] % col2[i];
			}
		}
	}
}
