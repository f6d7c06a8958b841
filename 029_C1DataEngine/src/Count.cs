#pragma warning disable 693
using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Count is a group operation that returns, per group, how many rows are not the column's empty
	/// marker. The tally is kept outside the accumulator: Accumulate only counts marker hits into
	/// _curGroupNullsCount, and ResultAccumulator subtracts that from _curGroupLen. For every
	/// combination of element type and result type the code follows this same pattern.
	/// </summary>
#if REPEATED_MEMBER
	[DoNotObfuscateType]
#endif
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal partial class Count : GroupOperation
	{
		/// <summary>
		/// The operation groups by a single column. Every constructor sets the same name, so an
		/// operation's name does not depend on how it was built.
		/// </summary>
		public Count(ColumnImpl column, ColumnImpl groupBy, string resultColumn) : base(column, groupBy, resultColumn)
		{
			_name = "Count";
		}

		/// <summary>
		/// The grouping key here is a MultiColumn rather than a single column. The counting rules
		/// are unchanged.
		/// </summary>
		public Count(ColumnImpl column, MultiColumn groupBy, string resultColumn) : base(column, groupBy, resultColumn)
		{
			_name = "Count";
		}

		/// <summary>
		/// This constructor sets only the name; everything else is left to the base class.
		/// </summary>
#if REPEATED_MEMBER
		public Count()
		{
			_name = "Count";
		}
#endif

		/// <summary>
		/// The reported type is long whatever type the result column stores. The ResultAccumulator
		/// overloads convert the long count into the stored type.
		/// </summary>
#if REPEATED_MEMBER
		public override Type GetResultDisplayType()
		{
			return typeof(long);
		}
#endif

		#region Accumulate
		/// <summary>
		/// This method returns acc untouched. Count does no arithmetic on the accumulator; it only
		/// adds matching rows to _curGroupNullsCount. It reads values[offset] through values[offset
		/// + count - 1], and a count of zero or less reads nothing. Successive calls add to the
		/// same tally, so a group split across several slices is tallied per row. Passing the same
		/// rows twice counts their markers twice.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, long[] values, int offset, int count)
		{
			// When empty values are not allowed no element is read at all, so the scan costs time
			// only for columns that can hold the marker.
			if(_allowNull)
			{
				// The marker is read through the accessor for the buffer's element type, so each
				// comparison is exact in that type with no conversion.
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				// Array indexing is bounds-checked. An offset + count past the array's end throws
				// IndexOutOfRangeException partway through, after earlier matches have already
				// been added to the tally.
				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// This is the pointer form. Nothing checks bounds, so the caller must guarantee that count
		/// elements are readable from values. Because count is a long, one call can cover more rows
		/// than the int-counted array form.
		/// </summary>
#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, long* values, long count)
		{
			if (_allowNull)
			{
				// The end pointer is computed once. values is a by-value parameter, so advancing
				// it does not move the caller's pointer. A count of zero or less leaves end at or
				// before values, and the loop does not run.
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override long Accumulate(long acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Both operands are promoted to int, which preserves every short value, so a marker of -1
		/// matches only -1.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Values stay signed through the promotion to int, so a marker of -1 matches the stored -1
		/// and never the unsigned 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Both operands widen to int without change, so a byte marker matches only the identical
		/// byte.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Chars compare as UTF-16 code units, ordinal and case-sensitive. A marker 'a' does not
		/// match 'A', and characters in different normalization forms are not treated as equal.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Double comparison follows IEEE rules. A NaN marker equals nothing, not even a NaN value,
		/// so with a NaN marker the tally stays 0 and every row is counted. A marker of 0.0 also
		/// matches -0.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The same IEEE rules apply as in the array form: a NaN marker never matches, and 0.0
		/// matches -0.0.
		/// </summary>
#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both float, so the comparison happens in float without
		/// widening. A NaN marker matches nothing, and 0.0f matches -0.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Decimal equality compares numeric value, not scale. A marker of 0 therefore matches
		/// 0.00m, and 1.5m matches 1.50m.
		/// </summary>
#if REPEATED_MEMBER
		internal override long Accumulate(long acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// Each pointer step moves one decimal, 16 bytes. The buffer must hold count whole
		/// decimals.
		/// </summary>
#if REPEATED_MEMBER
		internal unsafe override long Accumulate(long acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				long resNullVal = _resultColumn.NullValue.longValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With an int result the tally works exactly as in the long-result overloads. The result
		/// type matters only in ResultAccumulator.
		/// </summary>
#if REPEATED_MEMBER
		internal override int Accumulate(int acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The pointer rules match the long-result form: count readable elements, no bounds check,
		/// and the caller's pointer is left unmoved.
		/// </summary>
#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override int Accumulate(int acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				int resNullVal = _resultColumn.NullValue.intValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a short result the tally is the same. The narrowing happens only when
		/// ResultAccumulator casts the final count.
		/// </summary>
#if REPEATED_MEMBER
		internal override short Accumulate(short acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override short Accumulate(short acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override short Accumulate(short acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				short resNullVal = _resultColumn.NullValue.shortValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With an sbyte result the tally is the same. Counts above 127 are affected only by the
		/// cast in ResultAccumulator.
		/// </summary>
#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both sbyte, so a signed marker such as -1 matches only -1.
		/// </summary>
#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override sbyte Accumulate(sbyte acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				sbyte resNullVal = _resultColumn.NullValue.sbyteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a byte result the tally is the same. The 8-bit limit applies only when
		/// ResultAccumulator casts the count.
		/// </summary>
#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both byte, so the comparison is an exact match of unsigned
		/// 8-bit values.
		/// </summary>
#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				byte resNullVal = _resultColumn.NullValue.byteValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a char result the tally is the same. The count becomes a character code only in
		/// ResultAccumulator.
		/// </summary>
#if REPEATED_MEMBER
		internal override char Accumulate(char acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both char, so the match is an ordinal code-unit
		/// comparison.
		/// </summary>
#if REPEATED_MEMBER
		internal override char Accumulate(char acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override char Accumulate(char acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				char resNullVal = _resultColumn.NullValue.charValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a double result the tally is the same. The count is converted only in
		/// ResultAccumulator.
		/// </summary>
#if REPEATED_MEMBER
		internal override double Accumulate(double acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both double. A NaN marker never matches, so NaN rows are
		/// counted as present.
		/// </summary>
#if REPEATED_MEMBER
		internal override double Accumulate(double acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override double Accumulate(double acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override double Accumulate(double acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				double resNullVal = _resultColumn.NullValue.doubleValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a float result the tally is the same. The float rounding of large counts happens
		/// only in ResultAccumulator.
		/// </summary>
#if REPEATED_MEMBER
		internal override float Accumulate(float acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both float. A NaN marker never matches, and 0.0f matches
		/// -0.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override float Accumulate(float acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override float Accumulate(float acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				float resNullVal = _resultColumn.NullValue.floatValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// With a decimal result the tally is the same. Only ResultAccumulator converts the long
		/// count to decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			if (_allowNull)
			{
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
		{
			if (_allowNull)
			{
				long* end = values + count;
				long nullVal = _allowNull ? _column.NullValue.longValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			if (_allowNull)
			{
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
		{
			if (_allowNull)
			{
				int* end = values + count;
				int nullVal = _allowNull ? _column.NullValue.intValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			if (_allowNull)
			{
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
		{
			if (_allowNull)
			{
				short* end = values + count;
				short nullVal = _allowNull ? _column.NullValue.shortValue : (short)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, sbyte* values, long count)
		{
			if (_allowNull)
			{
				sbyte* end = values + count;
				sbyte nullVal = _allowNull ? _column.NullValue.sbyteValue : (sbyte)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
		{
			if (_allowNull)
			{
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
		{
			if (_allowNull)
			{
				byte* end = values + count;
				byte nullVal = _allowNull ? _column.NullValue.byteValue : (byte)0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
		{
			if (_allowNull)
			{
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
		{
			if (_allowNull)
			{
				char* end = values + count;
				char nullVal = _allowNull ? _column.NullValue.charValue : '\0';
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
		{
			if (_allowNull)
			{
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
		{
			if (_allowNull)
			{
				double* end = values + count;
				double nullVal = _allowNull ? _column.NullValue.doubleValue : 0d;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			if (_allowNull)
			{
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
		{
			if (_allowNull)
			{
				float* end = values + count;
				float nullVal = _allowNull ? _column.NullValue.floatValue : 0f;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		/// <summary>
		/// The marker and the values are both decimal and compare by value, so trailing zeros in
		/// either do not prevent a match.
		/// </summary>
#if REPEATED_MEMBER
		internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			if (_allowNull)
			{
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if(nullVal == values[offset + i])
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

#if REPEATED_MEMBER
		internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
		{
			if (_allowNull)
			{
				decimal* end = values + count;
				decimal nullVal = _allowNull ? _column.NullValue.decimalValue : 0;
				decimal resNullVal = _resultColumn.NullValue.decimalValue;

				for (; values < end; values++)
					if(nullVal == *values)
						_curGroupNullsCount++;
			}

			return acc;
		}
#endif

		#endregion

		#region ResultAccumulator
		/// <summary>
		/// This is the per-group result: the rows in the group minus the rows whose value equalled
		/// the column's empty marker. With 10 rows and 3 markers it returns 7. The acc argument is
		/// not read, because Accumulate hands it back unchanged and the whole answer lives in
		/// _curGroupLen and _curGroupNullsCount.
		/// </summary>
#if REPEATED_MEMBER
		internal override long ResultAccumulator(long acc)
		{
			// This test must agree with the one Accumulate saw. The tally only grows while
			// _allowNull is set, so subtracting it under a different setting would mix two rules.
			if(_allowNull)
				return _curGroupLen - _curGroupNullsCount;
			// When empty values are not allowed every row counts, including rows whose value
			// happens to equal the marker. A group of 10 rows then returns 10.
			return _curGroupLen;
		}
#endif

#if REPEATED_MEMBER
		internal override  int ResultAccumulator(int acc)
		{
			// Counts above int.MaxValue lose their high bits in this cast unless overflow checking
			// is on. A group of 2,147,483,648 rows would come out as -2,147,483,648.
			return (int)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  short ResultAccumulator(short acc)
		{
			// The cast to short keeps only the low 16 bits unless overflow checking is on, so
			// counts above 32,767 come out negative. 40,000 becomes -25,536.
			return (short)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  sbyte ResultAccumulator(sbyte acc)
		{
			// The cast to sbyte keeps only the low 8 bits unless overflow checking is on, so
			// counts above 127 come out negative. 128 becomes -128 and 200 becomes -56.
			return (sbyte)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  byte ResultAccumulator(byte acc)
		{
			// The cast to byte keeps only the low 8 bits unless overflow checking is on, so counts
			// above 255 wrap around. 256 becomes 0 and 300 becomes 44.
			return (byte)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  char ResultAccumulator(char acc)
		{
			// The count is stored as a UTF-16 code unit, so a count of 65 is the character 'A'.
			// Above 65,535 only the low 16 bits are kept unless overflow checking is on, so 70,000
			// becomes 4,464.
			return (char)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  double ResultAccumulator(double acc)
		{
			// A double holds every count up to 2^53 exactly, so in practice no group size is
			// rounded here.
			return (double)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  float ResultAccumulator(float acc)
		{
			// Conversion to float is exact only up to 16,777,216 rows. A group of 16,777,217 comes
			// out as 16,777,216, and larger counts round to the nearest value a float can hold.
			return (float)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif

#if REPEATED_MEMBER
		internal override  decimal ResultAccumulator(decimal acc)
		{
			// A decimal holds every long exactly, so the count is never rounded.
			return (decimal)(_allowNull ? _curGroupLen - _curGroupNullsCount : _curGroupLen);
		}
#endif
		#endregion		
	}
}
