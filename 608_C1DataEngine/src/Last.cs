/*
 * Picks the last element of a slice of one group's column values as that group's result. There is
 * one Accumulate overload for each pair of result type and source element type, in an
 * array-with-offset form and a raw-pointer form. Each overload first takes the slice's final
 * element. When _allowNull is set, it instead walks backward from the end, adds one to
 * _curGroupNullsCount for each element equal to the column's null value, and returns the first
 * element that differs. The incoming acc is always overwritten, so the result depends only on the
 * slice passed in. The backward walk also stops once _cancelled is set, and the value picked is
 * then converted to the result type by an implicit widening or an explicit C# cast.
 */
using System.Reflection;

namespace C1.DataEngine
{
	#region Last
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class Last : GroupOperation
	{
		/// <summary>
		/// Passes the source column, the grouping column and the result column name to
		/// GroupOperation, then sets _name so this instance reports itself as the Last operation.
		/// </summary>
		public Last(ColumnImpl column, IColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			_name = "Last";
		}
		/// <summary>
		/// Builds the operation without column arguments by calling the parameterless base
		/// constructor, and sets the same _name as the other constructor so both paths report one
		/// name.
		/// </summary>
		public Last()
			: base()
		{
			_name = "Last";
		}

		#region Long

		/// <summary>
		/// Returns the last value of values[offset] through values[offset + count - 1] as a long.
		/// The acc argument is discarded, so calling this once per chunk leaves the result of the
		/// final chunk. Example with nulls off: values {7, 8, 9}, offset 0, count 3 gives 9.
		/// </summary>
		internal unsafe override long Accumulate(long acc, long[] values, int offset, int count) 
		{ 
			// offset + count - 1 is the slice's last index. With count 0 the conditional falls
			// back to index offset, so the element at offset is read even though the slice is
			// empty. The array must therefore hold at least offset + 1 elements.
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			// With nulls off, the final element is the answer whatever it holds. With nulls on,
			// trailing null markers are skipped before a value is chosen.
			if (_allowNull)
			{
				// The sentinel comes from the column's null value, read in the field that matches
				// the source element type (here longValue). The comparison is therefore between
				// two longs, with no conversion that could blur it.
				var nullValue = _column.NullValue.longValue;
				// Walks from the last index down to 0. Each null seen increments
				// _curGroupNullsCount, and the first non-null ends the method. Example with N as
				// the sentinel: {5, N, N} counts 2 and returns 5; {N, 5, N} counts 1 and returns
				// 5, because nulls before the chosen value are never reached. If _cancelled
				// becomes true, the loop stops and falls through to return acc.
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			// Reached when nulls are off, count is 0, every element in the slice is null, or the
			// walk was cancelled. In the all-null case the value returned is the null sentinel
			// itself, taken from the final element.
			return acc;
		}
		/// <summary>
		/// Pointer form of the same selection over count elements starting at values. At least one
		/// element must be readable at values, because it is read even when count is 0.
		/// </summary>
		internal unsafe override long Accumulate(long acc, long* values, long count) 
		{
			// values[count - 1] is the final element. A count of 0 or less reads values[0]
			// instead.
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				// pValue keeps the slice start as the lower bound of the backward walk, since the
				// values pointer itself is moved downward.
				var pValue = values;
				// values now points at the last element. With count 0 it points one element before
				// pValue, so the loop test fails at once and acc is returned without touching
				// _curGroupNullsCount.
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				// The loop ends when the pointer drops below pValue, when _cancelled is set, or at
				// the first element that differs from the sentinel, which is returned. Each null
				// passed over adds one to _curGroupNullsCount.
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// int elements widen to long implicitly, so the chosen value is returned unchanged. The
		/// null test stays in int against NullValue.intValue.
		/// </summary>
		internal unsafe override long Accumulate(long acc, int[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer variant for int sources. The index and backward walk are the same as in the
		/// long* form, and widening to long loses nothing.
		/// </summary>
		internal unsafe override long Accumulate(long acc, int* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// short elements widen to long with sign extension, so -3 comes back as -3L.
		/// </summary>
		internal unsafe override long Accumulate(long acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over short elements. The sentinel is compared as a short before any
		/// widening takes place.
		/// </summary>
		internal unsafe override long Accumulate(long acc, short* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte widens with its sign kept: an element of -128 returns -128L.
		/// </summary>
		internal unsafe override long Accumulate(long acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbyte elements. As in the array form, the returned long keeps the
		/// element's sign.
		/// </summary>
		internal unsafe override long Accumulate(long acc, sbyte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte widens without sign, so 255 returns 255L rather than -1.
		/// </summary>
		internal unsafe override long Accumulate(long acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over byte elements, comparing each against NullValue.byteValue.
		/// </summary>
		internal unsafe override long Accumulate(long acc, byte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char element yields its UTF-16 code unit as a number, e.g. 'A' gives 65.
		/// </summary>
		internal unsafe override long Accumulate(long acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form over char data.
		/// </summary>
		internal unsafe override long Accumulate(long acc, char* values, long count) 
		{
			// Reading through ushort* takes the same 16 bits as an unsigned number. The backward
			// walk below still compares char values against NullValue.charValue.
			acc = ((ushort*)values)[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// The cast to long drops the fraction toward zero, e.g. 9.7 gives 9 and -2.5 gives -2. The
		/// null test runs on the raw double first. If the sentinel were NaN it would never match,
		/// because NaN compares unequal to everything, itself included.
		/// </summary>
		internal unsafe override long Accumulate(long acc, double[] values, int offset, int count) 
		{ 
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (long)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form with the same truncation toward zero. Under == a stored -0.0 equals a
		/// sentinel of 0.0, so either counts as null.
		/// </summary>
		internal unsafe override long Accumulate(long acc, double* values, long count) 
		{
			acc = (long)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (long)*values;
			}
			return acc;
		}

		/// <summary>
		/// float elements truncate toward zero when cast, e.g. 3.99f gives 3. The null comparison
		/// happens in float before the cast.
		/// </summary>
		internal unsafe override long Accumulate(long acc, float[] values, int offset, int count) 
		{ 
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (long)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats. Only the element finally chosen is converted, so nulls are
		/// judged on exact float values.
		/// </summary>
		internal unsafe override long Accumulate(long acc, float* values, long count) 
		{
			acc = (long)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (long)*values;
			}
			return acc;
		}

		/// <summary>
		/// The decimal-to-long cast truncates toward zero (12.75m gives 12) and throws
		/// OverflowException for values outside the long range. The throw happens regardless of
		/// checked context.
		/// </summary>
		internal unsafe override long Accumulate(long acc, decimal[] values, int offset, int count) 
		{ 
			acc = (long)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (long)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals. The sentinel compare uses decimal equality, so 1.0m and
		/// 1.00m are equal and both count as null if either is the sentinel.
		/// </summary>
		internal unsafe override long Accumulate(long acc, decimal* values, long count) 
		{
			acc = (long)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (long)*values;
			}
			return acc;
		}

		#endregion

		#region Int
		
		/// <summary>
		/// Int results from long sources are narrowed with (int). In an unchecked context this
		/// keeps the low 32 bits, so 4294967297 gives 1. The null test compares the full long, so a
		/// value that narrows to the sentinel's low bits is still treated as data.
		/// </summary>
		internal unsafe override int Accumulate(int acc, long[] values, int offset, int count) 
		{ 
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (int)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-int case, with the same narrowing applied only to the
		/// element picked.
		/// </summary>
		internal unsafe override int Accumulate(int acc, long* values, long count) 
		{
			acc = (int)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (int)*values;
			}
			return acc;
		}

		/// <summary>
		/// Source and result are both int, so the chosen element is returned as is.
		/// </summary>
		internal unsafe override int Accumulate(int acc, int[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints with no conversion at all.
		/// </summary>
		internal unsafe override int Accumulate(int acc, int* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// short widens to int implicitly, keeping its sign.
		/// </summary>
		internal unsafe override int Accumulate(int acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts, widened to int on return.
		/// </summary>
		internal unsafe override int Accumulate(int acc, short* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte widens to int with sign, so -1 stays -1.
		/// </summary>
		internal unsafe override int Accumulate(int acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes. The result keeps the sign through the implicit widening.
		/// </summary>
		internal unsafe override int Accumulate(int acc, sbyte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte widens to int as 0 to 255.
		/// </summary>
		internal unsafe override int Accumulate(int acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, compared against NullValue.byteValue.
		/// </summary>
		internal unsafe override int Accumulate(int acc, byte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char widens to int as its code unit, e.g. 'z' gives 122.
		/// </summary>
		internal unsafe override int Accumulate(int acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form that reads the final char through ushort* for the default, then returns any
		/// non-null char widened to int.
		/// </summary>
		internal unsafe override int Accumulate(int acc, char* values, long count) 
		{
			acc = ((ushort*)values)[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// (int) truncates the double toward zero: 7.9 gives 7, -7.9 gives -7.
		/// </summary>
		internal unsafe override int Accumulate(int acc, double[] values, int offset, int count) 
		{ 
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (int)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, truncated to int only for the value returned.
		/// </summary>
		internal unsafe override int Accumulate(int acc, double* values, long count) 
		{
			acc = (int)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (int)*values;
			}
			return acc;
		}

		/// <summary>
		/// float values truncate to int, e.g. 0.5f gives 0.
		/// </summary>
		internal unsafe override int Accumulate(int acc, float[] values, int offset, int count) 
		{ 
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (int)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats with the same truncation.
		/// </summary>
		internal unsafe override int Accumulate(int acc, float* values, long count) 
		{
			acc = (int)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (int)*values;
			}
			return acc;
		}

		/// <summary>
		/// The decimal-to-int cast truncates and throws OverflowException outside the int range,
		/// e.g. 3000000000m throws.
		/// </summary>
		internal unsafe override int Accumulate(int acc, decimal[] values, int offset, int count) 
		{ 
			acc = (int)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (int)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with the same range-checked conversion to int.
		/// </summary>
		internal unsafe override int Accumulate(int acc, decimal* values, long count) 
		{
			acc = (int)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (int)*values;
			}
			return acc;
		}


		#endregion
		#region Short
		
		/// <summary>
		/// Short results: (short) keeps the low 16 bits of a long in an unchecked context, so 65537
		/// gives 1 and 40000 gives -25536.
		/// </summary>
		internal unsafe override short Accumulate(short acc, long[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-short case. Nulls are still judged on the full 64-bit value.
		/// </summary>
		internal unsafe override short Accumulate(short acc, long* values, long count) 
		{
			acc = (short)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		/// <summary>
		/// int narrows to short the same way: 70000 gives 4464 when unchecked.
		/// </summary>
		internal unsafe override short Accumulate(short acc, int[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, narrowed to short for the result.
		/// </summary>
		internal unsafe override short Accumulate(short acc, int* values, long count) 
		{
			acc = (short)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		/// <summary>
		/// short source and short result, so nothing is converted.
		/// </summary>
		internal unsafe override short Accumulate(short acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts, returned unchanged.
		/// </summary>
		internal unsafe override short Accumulate(short acc, short* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte widens to short implicitly with its sign.
		/// </summary>
		internal unsafe override short Accumulate(short acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, widened to short.
		/// </summary>
		internal unsafe override short Accumulate(short acc, sbyte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte widens to short as 0 to 255, never negative.
		/// </summary>
		internal unsafe override short Accumulate(short acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, widened to short on return.
		/// </summary>
		internal unsafe override short Accumulate(short acc, byte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		internal unsafe override short Accumulate(short acc, char[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form over chars.
		/// </summary>
		internal unsafe override short Accumulate(short acc, char* values, long count) 
		{
			// The default is read as ushort and then cast to short, giving the same bit-for-bit
			// result as the char cast used on the return path.
			acc = (short)((ushort*)values)[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		/// <summary>
		/// double to short truncates toward zero, e.g. 2.6 gives 2.
		/// </summary>
		internal unsafe override short Accumulate(short acc, double[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, truncated to short for the element chosen.
		/// </summary>
		internal unsafe override short Accumulate(short acc, double* values, long count) 
		{
			acc = (short)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		/// <summary>
		/// float to short also truncates: -4.2f gives -4.
		/// </summary>
		internal unsafe override short Accumulate(short acc, float[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats, converted to short only on return.
		/// </summary>
		internal unsafe override short Accumulate(short acc, float* values, long count) 
		{
			acc = (short)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to short truncates and throws OverflowException outside -32768 to 32767.
		/// </summary>
		internal unsafe override short Accumulate(short acc, decimal[] values, int offset, int count) 
		{ 
			acc = (short)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (short)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with that range-checked cast.
		/// </summary>
		internal unsafe override short Accumulate(short acc, decimal* values, long count) 
		{
			acc = (short)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (short)*values;
			}
			return acc;
		}

		#endregion

		#region SByte
		
		/// <summary>
		/// SByte results: (sbyte) keeps the low 8 bits of a long in an unchecked context, so 200
		/// gives -56 and 256 gives 0.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, long[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-sbyte case, with nulls judged before narrowing.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, long* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// int to sbyte narrows the same way, e.g. 129 gives -127 when unchecked.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, int[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, narrowed to sbyte for the result.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, int* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// short to sbyte keeps the low byte when unchecked: 384 gives -128.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, short[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts with the same narrowing.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, short* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// Matching types, so the chosen sbyte is returned as is.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, returned unchanged.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, sbyte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte to sbyte reinterprets the bits when unchecked: 255 gives -1 and 128 gives -128.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, reinterpreted as sbyte on return.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, byte* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		internal unsafe override sbyte Accumulate(sbyte acc, char[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form that reads the default through ushort* before the sbyte cast.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, char* values, long count) 
		{
			acc = (sbyte)((ushort*)values)[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// double to sbyte truncates toward zero: -1.9 gives -1.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, double[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, truncated for the result.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, double* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// float to sbyte truncates as well, e.g. 12.8f gives 12.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, float[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats with that truncation.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, float* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to sbyte truncates and throws OverflowException outside -128 to 127.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count) 
		{ 
			acc = (sbyte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (sbyte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with the same checked range.
		/// </summary>
		internal unsafe override sbyte Accumulate(sbyte acc, decimal* values, long count) 
		{
			acc = (sbyte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (sbyte)*values;
			}
			return acc;
		}

		#endregion
		#region Byte
		
		/// <summary>
		/// Byte results: (byte) keeps the low 8 bits of a long when unchecked, so 300 gives 44 and
		/// -1 gives 255.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, long[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-byte case. The null test sees the full value before
		/// narrowing.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, long* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// int to byte keeps the low byte when unchecked: 511 gives 255.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, int[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, narrowed to byte.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, int* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// short to byte keeps the low byte: -2 gives 254 when unchecked.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, short[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts with that narrowing.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, short* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte to byte reinterprets the bits when unchecked: -1 gives 255 and -128 gives 128.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, sbyte[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, reinterpreted as byte.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, sbyte* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// byte source and byte result, so no conversion is needed.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, returned unchanged.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, byte* values, long count) 
		{
			acc = values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char narrows to its low byte when unchecked: code unit 256 gives 0 and 'A' gives 65.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, char[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form over chars, reading the default through ushort* before the byte cast.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, char* values, long count) 
		{
			acc = (byte)((ushort*)values)[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// double to byte truncates toward zero: 200.7 gives 200.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, double[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, truncated on return.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, double* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// float to byte truncates too, e.g. 9.99f gives 9.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, float[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats with that truncation.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, float* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to byte truncates and throws OverflowException outside 0 to 255, so -1m throws
		/// rather than wrapping.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, decimal[] values, int offset, int count) 
		{ 
			acc = (byte)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (byte)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with the same range check.
		/// </summary>
		internal unsafe override byte Accumulate(byte acc, decimal* values, long count) 
		{
			acc = (byte)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (byte)*values;
			}
			return acc;
		}

		#endregion

		#region Char
		
		/// <summary>
		/// Char results: a long becomes a code unit, e.g. 65 gives 'A'. In an unchecked context
		/// only the low 16 bits remain, so 65601 also gives 'A'.
		/// </summary>
		internal unsafe override char Accumulate(char acc, long[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-char case. Nulls are compared as longs before the cast.
		/// </summary>
		internal unsafe override char Accumulate(char acc, long* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		/// <summary>
		/// int to char keeps the low 16 bits when unchecked, e.g. 97 gives 'a'.
		/// </summary>
		internal unsafe override char Accumulate(char acc, int[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, cast to char on return.
		/// </summary>
		internal unsafe override char Accumulate(char acc, int* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, short[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts with the same reinterpretation.
		/// </summary>
		internal unsafe override char Accumulate(char acc, short* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		internal unsafe override char Accumulate(char acc, sbyte[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes cast to char.
		/// </summary>
		internal unsafe override char Accumulate(char acc, sbyte* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		/// <summary>
		/// byte to char maps 0 to 255 directly onto the same code units.
		/// </summary>
		internal unsafe override char Accumulate(char acc, byte[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, cast to char.
		/// </summary>
		internal unsafe override char Accumulate(char acc, byte* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		/// <summary>
		/// Matching char types, so the element is returned unchanged.
		/// </summary>
		internal unsafe override char Accumulate(char acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over chars.
		/// </summary>
		internal unsafe override char Accumulate(char acc, char* values, long count) 
		{
			// The default reads the final element through ushort* and casts it back to char, which
			// leaves the code unit as it is.
			acc = (char)*(ushort*)(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// The double is cast to ushort first and then to char, so the fraction is dropped: 66.9
		/// gives 66, which is 'B'.
		/// </summary>
		internal unsafe override char Accumulate(char acc, double[] values, int offset, int count) 
		{ 
			acc = (char)(ushort)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)(ushort)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, using the same two-step cast through ushort.
		/// </summary>
		internal unsafe override char Accumulate(char acc, double* values, long count) 
		{
			acc = (char)(ushort)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)(ushort)*values;
			}
			return acc;
		}

		/// <summary>
		/// A float goes through ushort as well: 97.5f gives 'a'.
		/// </summary>
		internal unsafe override char Accumulate(char acc, float[] values, int offset, int count) 
		{ 
			acc = (char)(ushort)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)(ushort)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats, cast through ushort on return.
		/// </summary>
		internal unsafe override char Accumulate(char acc, float* values, long count) 
		{
			acc = (char)(ushort)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)(ushort)*values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to char truncates and throws OverflowException outside 0 to 65535.
		/// </summary>
		internal unsafe override char Accumulate(char acc, decimal[] values, int offset, int count) 
		{ 
			acc = (char)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (char)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with that range-checked cast to char.
		/// </summary>
		internal unsafe override char Accumulate(char acc, decimal* values, long count) 
		{
			acc = (char)values[count > 0 ? count - 1 : 0];
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (char)*values;
			}
			return acc;
		}

		#endregion
		#region Double
		
		/// <summary>
		/// Double results: a long widens implicitly, but values above 2^53 can round, e.g.
		/// 9007199254740993 becomes 9007199254740992. The null test still uses the exact long.
		/// </summary>
		internal unsafe override double Accumulate(double acc, long[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form that dereferences the final long directly, then walks backward the same
		/// way.
		/// </summary>
		internal unsafe override double Accumulate(double acc, long* values, long count) 
		{
			// values + (count - 1) is the final element; count 0 dereferences values itself.
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// Every int fits exactly in a double, so the chosen value is kept exactly.
		/// </summary>
		internal unsafe override double Accumulate(double acc, int[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, widened exactly to double.
		/// </summary>
		internal unsafe override double Accumulate(double acc, int* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// short widens to double exactly.
		/// </summary>
		internal unsafe override double Accumulate(double acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts with exact widening.
		/// </summary>
		internal unsafe override double Accumulate(double acc, short* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte widens to double exactly, sign included.
		/// </summary>
		internal unsafe override double Accumulate(double acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, widened to double.
		/// </summary>
		internal unsafe override double Accumulate(double acc, sbyte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte widens to double exactly, as 0 to 255.
		/// </summary>
		internal unsafe override double Accumulate(double acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, widened to double.
		/// </summary>
		internal unsafe override double Accumulate(double acc, byte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char yields its code unit as a double, e.g. 'a' gives 97.0.
		/// </summary>
		internal unsafe override double Accumulate(double acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form over chars.
		/// </summary>
		internal unsafe override double Accumulate(double acc, char* values, long count) 
		{
			// Reads the final code unit through ushort* as an unsigned number before widening it
			// to double.
			acc = *(ushort*)(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// Source and result are both double. The cast changes nothing, and NaN elements never
		/// match the sentinel, so they are always returned as data.
		/// </summary>
		internal unsafe override double Accumulate(double acc, double[] values, int offset, int count) 
		{ 
			acc = (double)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (double)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles, returned unchanged.
		/// </summary>
		internal unsafe override double Accumulate(double acc, double* values, long count) 
		{
			acc = (double)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (double)*values;
			}
			return acc;
		}

		/// <summary>
		/// float widens to double keeping the float's exact binary value, so 0.1f shows as about
		/// 0.10000000149 rather than 0.1.
		/// </summary>
		internal unsafe override double Accumulate(double acc, float[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats, widened exactly to double.
		/// </summary>
		internal unsafe override double Accumulate(double acc, float* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to double rounds to the nearest representable double, so long decimal fractions
		/// may lose trailing digits.
		/// </summary>
		internal unsafe override double Accumulate(double acc, decimal[] values, int offset, int count) 
		{ 
			acc = (double)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (double)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals with the same rounding on return.
		/// </summary>
		internal unsafe override double Accumulate(double acc, decimal* values, long count) 
		{
			acc = (double)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (double)*values;
			}
			return acc;
		}

		#endregion

		#region Float
		
		/// <summary>
		/// Float results: a long converts implicitly but rounds above 2^24, e.g. 16777217 becomes
		/// 16777216. The sentinel comparison still uses the exact long.
		/// </summary>
		internal unsafe override float Accumulate(float acc, long[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-float case.
		/// </summary>
		internal unsafe override float Accumulate(float acc, long* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// int to float rounds the same way above 2^24, so two distinct ints can return as the same
		/// float.
		/// </summary>
		internal unsafe override float Accumulate(float acc, int[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints with that rounding.
		/// </summary>
		internal unsafe override float Accumulate(float acc, int* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// short fits in float exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts, widened exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, short* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte widens to float exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, widened exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, sbyte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte widens to float exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, widened exactly.
		/// </summary>
		internal unsafe override float Accumulate(float acc, byte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char returns its code unit as a float, e.g. 'A' gives 65f.
		/// </summary>
		internal unsafe override float Accumulate(float acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form reading the default code unit through ushort*.
		/// </summary>
		internal unsafe override float Accumulate(float acc, char* values, long count) 
		{
			acc = *(ushort*)(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// double to float rounds to the nearest float, and a magnitude beyond the float range
		/// becomes infinity rather than throwing.
		/// </summary>
		internal unsafe override float Accumulate(float acc, double[] values, int offset, int count) 
		{ 
			acc = (float)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (float)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles with the same rounding on return.
		/// </summary>
		internal unsafe override float Accumulate(float acc, double* values, long count) 
		{
			acc = (float)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (float)*values;
			}
			return acc;
		}

		/// <summary>
		/// Matching float types, so the cast is a no-op. Note that a sentinel of 0f also matches
		/// -0f under ==.
		/// </summary>
		internal unsafe override float Accumulate(float acc, float[] values, int offset, int count) 
		{ 
			acc = (float)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (float)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats, returned unchanged.
		/// </summary>
		internal unsafe override float Accumulate(float acc, float* values, long count) 
		{
			acc = (float)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (float)*values;
			}
			return acc;
		}

		/// <summary>
		/// decimal to float rounds to about seven significant digits of binary precision.
		/// </summary>
		internal unsafe override float Accumulate(float acc, decimal[] values, int offset, int count) 
		{ 
			acc = (float)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (float)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals, rounded to float on return.
		/// </summary>
		internal unsafe override float Accumulate(float acc, decimal* values, long count) 
		{
			acc = (float)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (float)*values;
			}
			return acc;
		}
		#endregion
		#region Decimal
		
		/// <summary>
		/// Decimal results: a long converts to decimal implicitly and exactly.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, long[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.longValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form of the long-to-decimal case, exact as well.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, long* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.longValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// int to decimal is exact.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, int[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.intValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over ints, converted exactly.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, int* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.intValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// short to decimal is exact.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, short[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.shortValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over shorts, converted exactly.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, short* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.shortValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// sbyte to decimal is exact, sign included.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.sbyteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over sbytes, converted exactly.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, sbyte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.sbyteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// byte to decimal is exact.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, byte[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.byteValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over bytes, converted exactly.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, byte* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.byteValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// A char converts to decimal as its code unit, e.g. 'A' gives 65m.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, char[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.charValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer form over chars.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, char* values, long count) 
		{
			// Reads the final code unit through ushort* before the implicit conversion to decimal.
			acc = *(ushort*)(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.charValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		/// <summary>
		/// (decimal) on a double throws OverflowException for NaN, infinity or a magnitude beyond
		/// the decimal range. This applies both to the default element and to a non-null element
		/// found during the walk.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, double[] values, int offset, int count) 
		{ 
			acc = (decimal)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.doubleValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (decimal)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over doubles with the same throwing conversion.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, double* values, long count) 
		{
			acc = (decimal)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.doubleValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (decimal)*values;
			}
			return acc;
		}

		/// <summary>
		/// (decimal) on a float throws OverflowException for NaN or infinity as well, so such an
		/// element in last position fails before the null check runs.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, float[] values, int offset, int count) 
		{ 
			acc = (decimal)values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.floatValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return (decimal)values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over floats with the same conversion.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, float* values, long count) 
		{
			acc = (decimal)*(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.floatValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return (decimal)*values;
			}
			return acc;
		}

		/// <summary>
		/// Matching decimal types, so the chosen value is returned with its scale intact, e.g.
		/// 1.50m stays 1.50m.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, decimal[] values, int offset, int count) 
		{ 
			acc = values[offset + (count > 0 ? count - 1 : 0)];
			if (_allowNull)
			{
				var nullValue = _column.NullValue.decimalValue;
				for (int i = count - 1; i >= 0 && !_cancelled; i--) 
					if (nullValue == values[offset + i]) _curGroupNullsCount++; else return values[offset + i];
			}
			return acc;
		}
		/// <summary>
		/// Pointer walk over decimals, returned unchanged.
		/// </summary>
		internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count) 
		{
			acc = *(values + (count > 0 ? count - 1 : 0));
			if (_allowNull)
			{
				var pValue = values;
				values = values + count - 1;
				var nullValue = _column.NullValue.decimalValue;
				for (; values >= pValue && !_cancelled; values--) 
					if (nullValue == *(values)) _curGroupNullsCount++; else return *values;
			}
			return acc;
		}

		#endregion

	}
	#endregion
}
