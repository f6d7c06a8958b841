using System;

using DE = C1.DataEngine;

namespace C1.DataEngine
{
	/// <summary>
	/// Aggregate that yields, for each group, the first value of the source column, converted to
	/// the result column's type. Each pair of overloads handles one combination of result type and
	/// input type: one takes a managed array slice, the other a raw block of the same element type.
	/// _groupAccumCount also serves as the "already seeded" flag: zero means no value has been
	/// taken yet for the current group.
	/// </summary>
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class First : GroupOperation
	{
		#region ** ctor

		/// <summary>
		/// Every constructor ends in Init, so the operation name is set whichever way the object is
		/// built.
		/// </summary>
		public First(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			Init();
		}

		public First(ColumnImpl column, MultiColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			Init();
		}

		/// <summary>
		/// Leaves column and grouping bindings to the base class defaults; Init still sets the
		/// name.
		/// </summary>
#if REPEATED_MEMBER
		public First()
		{
			Init();
		}
#endif

		/// <summary>
		/// The name is the only state this class sets up itself; everything else is held by
		/// GroupOperation.
		/// </summary>
		private void Init()
		{
			_name = "First";
		}
		#endregion ctor

		#region ** InitAccumulator

		/// <summary>
		/// Starts a new group. Clearing _groupAccumCount makes the next Accumulate call overwrite
		/// acc with its first entry, so the 0 stored here is only a placeholder and never survives
		/// a call that has at least one entry. _curGroupNullsCount is not touched here.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Int64 acc)
		{
			_groupAccumCount = 0;
			acc = (Int64)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Folds the slice values[offset .. offset+count-1] into acc. Every Accumulate overload
		/// below follows the same rules. While the group is unseeded, values[offset] is read before
		/// count is looked at, so the slice must hold at least one entry even if count is 0. With
		/// nulls allowed, the scan stops at the first entry that differs from the column's null
		/// marker. Nulls before that entry add to _curGroupNullsCount; entries after it are never
		/// read or counted. Example: {N, N, 7, N} adds 2 nulls, raises _groupAccumCount by one and
		/// returns 7. If the whole slice is null, acc is returned as is. For an unseeded group that
		/// is the first entry, which is the null marker converted to the result type, and
		/// _groupAccumCount stays 0 so the next slice seeds again. Once a non-null value is taken,
		/// later slices of the group are not scanned, so that value stays. Without null handling,
		/// only one entry per call is looked at, and _groupAccumCount counts calls, not rows.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int64[] values, int offset, int count)
		{
			// Seeding happens before the null test, so the seed can be a null entry. The loop
			// below replaces it once a non-null entry turns up.
			if (_groupAccumCount == 0) { acc = (Int64)values[offset]; }
			// _allowNull is read once per call, so the two branches never mix within one slice. A
			// group that already holds a non-null value takes the lower branch.
			if (_allowNull && _groupAccumCount == 0)
			{
				// Inside this branch _allowNull is always true, so the marker always comes from
				// the source column, never from the 0 fallback.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				// Plain indexing: a slice that reaches past the array end throws
				// IndexOutOfRangeException at the first out-of-range entry actually read.
				for (int i = 0; i < count; ++i)
				{
					// The test runs on the raw input value, before any conversion to the result
					// type, so it matches the marker exactly as stored in the source column.
					if (inputNull == values[offset + i])
						++_curGroupNullsCount;
					else
					{ ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			// Reached when nulls are off, when the group already holds its first non-null value,
			// or when every entry of the slice matched the null marker.
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory twin of the array overload, with the same rules. Nothing checks bounds, so
		/// the caller must guarantee count readable Int64 entries starting at values. *values is
		/// read even when count is 0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int64 *values, Int64 count)
		{
			// Same seeding rule as the array form; values is dereferenced before the loop starts.
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// Pointer arithmetic counts elements, so limit lies count * 8 bytes past values. A
				// count of 0 or less makes the loop run zero times.
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				// values is a by-value copy of the parameter, so advancing it here does not move
				// the caller's pointer.
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			// Same exit as in the array form.
			return acc;
		}
#endif

		/// <summary>
		/// Int32 entries widen to Int64 exactly; -5 stays -5.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form of the Int32 overload; limit lies count * 4 bytes past values.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 entries sign-extend exactly; -300 stays -300.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte entries sign-extend, so -1 stays -1 rather than becoming 255.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte entries zero-extend; 200 stays 200.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Char entries become their UTF-16 code unit; 'A' gives 65.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double entries truncate toward zero: 2.9 gives 2, -2.9 gives -2. In an unchecked
		/// context, NaN or a value outside the Int64 range gives an unspecified result rather than
		/// an exception.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// Double equality applies: a NaN marker never matches any entry, not even NaN, and
				// a 0.0 marker also matches -0.0.
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry, same truncation rule.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single entries truncate toward zero as Double entries do; 7.8f gives 7.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// Float equality applies: NaN never equals itself, and 0f matches -0f.
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Int64 truncates toward zero (12.7m gives 12). It throws OverflowException for
		/// values outside the Int64 range, whatever the checked context.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Decimal[] values, int offset, int count)
		{
			// The seed conversion runs on the first entry even when that entry is the null marker,
			// so a marker outside the Int64 range throws here before the loop starts.
			if (_groupAccumCount == 0){ acc = (Int64)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// Decimal equality ignores scale, so 1.0m and 1.00m both match a 1m marker.
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per Decimal entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int64 Accumulate(Int64 acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int64)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int64 resultNull = _resultColumn.NullValue.longValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int64)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the Int64 accumulator: clears the seeded flag, and the 0 is overwritten by
		/// the next call.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Int32 acc)
		{
			_groupAccumCount = 0;
			acc = (Int32)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 entries narrow to Int32. In an unchecked context only the low 32 bits survive, so
		/// 4294967297 (2^32 + 1) gives 1.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// The null test uses the full Int64 value, so narrowing cannot make a real entry
				// look like the marker or the reverse.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry, same narrowing.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 entries widen exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; the implicit widening on return is exact.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte entries sign-extend exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte entries zero-extend exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Char code units (0 to 65535) always fit, so 'A' gives 65 with no loss.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Int32 truncates toward zero; 3.99 gives 3. NaN and out-of-range values give an
		/// unspecified result in an unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to Int32 truncates toward zero; -0.5f gives 0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Int32 truncates toward zero and throws OverflowException outside
		/// -2147483648..2147483647.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Decimal[] values, int offset, int count)
		{
			// The seed is converted before the null test, so a null marker outside that range
			// throws here.
			if (_groupAccumCount == 0){ acc = (Int32)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry, same overflow rule.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int32 Accumulate(Int32 acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int32)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int32 resultNull = _resultColumn.NullValue.intValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int32)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Int16 acc)
		{
			_groupAccumCount = 0;
			acc = (Int16)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to Int16 keeps the low 16 bits in an unchecked context: 70000 gives 4464 (70000 -
		/// 65536), and 40000 gives -25536.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// The marker is compared at full width, before narrowing.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 to Int16 wraps the same way; 70000 gives 4464.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte entries widen exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; the implicit widening on return is exact.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte entries (0 to 255) always fit.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Int16 truncates toward zero. In an unchecked context, NaN and results outside
		/// -32768..32767 are unspecified.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to Int16 follows the same truncation rule; 12.9f gives 12.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Int16 truncates toward zero and throws OverflowException outside
		/// -32768..32767.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Decimal[] values, int offset, int count)
		{
			// The seed conversion runs on the first entry, null marker included, so an
			// out-of-range marker throws here.
			if (_groupAccumCount == 0){ acc = (Int16)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Int16 Accumulate(Int16 acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Int16)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Int16 resultNull = _resultColumn.NullValue.shortValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Int16)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out SByte acc)
		{
			_groupAccumCount = 0;
			acc = (SByte)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to SByte keeps the low 8 bits in an unchecked context: 300 gives 44, and 200 gives
		/// -56.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// The marker is compared at full width, before narrowing.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 to SByte wraps the same way; 300 gives 44.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 to SByte wraps; -129 gives 127.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// In an unchecked context, Byte values above 127 wrap negative; 200 gives -56.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to SByte truncates toward zero. In an unchecked context, results outside
		/// -128..127 are unspecified.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to SByte follows the same rule; -3.7f gives -3.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to SByte truncates toward zero and throws OverflowException outside -128..127,
		/// seed included.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override SByte Accumulate(SByte acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (SByte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				SByte resultNull = _resultColumn.NullValue.sbyteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (SByte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Byte acc)
		{
			_groupAccumCount = 0;
			acc = (Byte)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to Byte keeps the low 8 bits in an unchecked context: 300 gives 44, and -1 gives
		/// 255.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 to Byte wraps the same way; 256 gives 0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 to Byte wraps; -2 gives 254.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// In an unchecked context, SByte to Byte reads the sign bit as a value bit: -1 gives 255,
		/// and -128 gives 128.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Byte truncates toward zero. In an unchecked context, results outside 0..255
		/// are unspecified.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to Byte follows the same rule; 254.9f gives 254.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Byte truncates toward zero and throws OverflowException outside 0..255, seed
		/// included.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Byte Accumulate(Byte acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Byte)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Byte resultNull = _resultColumn.NullValue.byteValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Byte)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators; the placeholder is code unit 0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Char acc)
		{
			_groupAccumCount = 0;
			acc = (Char)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to Char keeps the low 16 bits as a code unit in an unchecked context: 65 gives
		/// 'A', and 65601 (65536 + 65) also gives 'A'.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// The marker is compared as Int64, before conversion to a code unit.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 to Char wraps the same way; 65601 gives 'A'.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte values map straight to code units 0..255.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Char truncates toward zero; 65.9 gives 'A'. In an unchecked context, results
		/// outside 0..65535 are unspecified.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to Char follows the same truncation rule.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Char truncates toward zero and throws OverflowException outside 0..65535,
		/// seed included.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Char)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Char Accumulate(Char acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Char)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Char resultNull = _resultColumn.NullValue.charValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Char)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Double acc)
		{
			_groupAccumCount = 0;
			acc = (Double)(0.0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to Double is exact only up to 2^53 in magnitude; 9007199254740993 rounds to
		/// 9007199254740992.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// The marker is compared as Int64, so a large entry that rounds to the same Double
				// as the marker is still treated as non-null.
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Every Int32 value is exact in a Double.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 values are exact in a Double.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte values are exact in a Double.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte values are exact in a Double.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// A Char entry gives its code unit as a number; 'A' gives 65.0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so the casts here do nothing.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				// A NaN marker never matches any entry, and a 0.0 marker also matches -0.0.
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single widens to Double exactly, so 0.1f keeps its binary value, about
		/// 0.10000000149011612, not 0.1.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Double rounds to the nearest Double and never throws, because the Decimal
		/// range lies inside the Double range. Digits beyond about 15 to 17 significant ones are
		/// lost; 1.0000000000000000001m gives 1.0. The doubled cast has the same effect as a single
		/// one.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Double)(Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)(Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Double Accumulate(Double acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Double)(Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Double resultNull = _resultColumn.NullValue.doubleValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Double)(Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Single acc)
		{
			_groupAccumCount = 0;
			acc = (Single)(0f);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Int64 to Single is exact only up to 2^24 in magnitude; 16777217 rounds to 16777216.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 to Single has the same 2^24 limit; 16777217 gives 16777216.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 values are exact in a Single.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte values are exact in a Single.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte values are exact in a Single.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// A Char code unit (at most 65535) is exact in a Single; 'A' gives 65f.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Single rounds to the nearest Single. Magnitudes above about 3.4e38 become
		/// infinity, and very small magnitudes can become 0.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Decimal to Single rounds to about 7 significant digits and never throws; 123456789m
		/// gives 123456792.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Single)(Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)(Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Single Accumulate(Single acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Single)(Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Single resultNull = _resultColumn.NullValue.floatValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Single)(Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate

		#region ** InitAccumulator

		/// <summary>
		/// Same reset as the other accumulators; 0m is only a placeholder.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override void InitAccumulator(out Decimal acc)
		{
			_groupAccumCount = 0;
			acc = (Decimal)(0);
		}
#endif
		#endregion InitAccumulator

		#region ** Accumulate

		/// <summary>
		/// Decimal holds every Int64 value, so entries convert exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int64[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int64 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int64 *limit = values + count;
				Int64 inputNull = _allowNull ? _column.NullValue.longValue : (Int64)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int32 entries convert exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int32[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int32 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int32 *limit = values + count;
				Int32 inputNull = _allowNull ? _column.NullValue.intValue : (Int32)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Int16 entries convert exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int16[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Int16 *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Int16 *limit = values + count;
				Int16 inputNull = _allowNull ? _column.NullValue.shortValue : (Int16)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// SByte entries convert exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, SByte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, SByte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				SByte *limit = values + count;
				SByte inputNull = _allowNull ? _column.NullValue.sbyteValue : (SByte)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Byte entries convert exactly.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; one byte per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Byte *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Byte *limit = values + count;
				Byte inputNull = _allowNull ? _column.NullValue.byteValue : (Byte)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// A Char entry gives its code unit as a number; 'A' gives 65m.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; two bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Char *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Char *limit = values + count;
				Char inputNull = _allowNull ? _column.NullValue.charValue : (Char)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Double to Decimal keeps at most 15 significant digits, so 0.1 gives exactly 0.1m. It
		/// throws OverflowException for NaN, infinity, or magnitudes above about 7.9e28.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Double[] values, int offset, int count)
		{
			// The seed conversion runs on the first entry even when it is the null marker, so a
			// NaN or infinite marker throws here.
			if (_groupAccumCount == 0){ acc = (Decimal)(Double)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)(Double)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; eight bytes per entry, same overflow rule.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Double *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)(Double)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Double *limit = values + count;
				Double inputNull = _allowNull ? _column.NullValue.doubleValue : (Double)(0.0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)(Double)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Single to Decimal keeps at most 7 significant digits, so 0.1f gives 0.1m rather than its
		/// full binary value.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Single[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)(Single)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)(Single)values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; four bytes per entry.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Single *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)(Single)*values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Single *limit = values + count;
				Single inputNull = _allowNull ? _column.NullValue.floatValue : (Single)(0f);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return (Decimal)(Single)*values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Input and result types match, so entries are returned unchanged with their scale; 1.50m
		/// stays 1.50m.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0){ acc = (Decimal)values[offset]; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; ++i)
				{
					if (inputNull == values[offset + i]) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return values[offset + i]; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		/// <summary>
		/// Raw-memory form; 16 bytes per entry, no conversion.
		/// </summary>
#if REPEATED_MEMBER
		unsafe internal override Decimal Accumulate(Decimal acc, Decimal *values, Int64 count)
		{
			if (_groupAccumCount == 0){ acc = *values; }
			if (_allowNull && _groupAccumCount == 0)
			{
				Decimal *limit = values + count;
				Decimal inputNull = _allowNull ? _column.NullValue.decimalValue : (Decimal)(0);
				Decimal resultNull = _resultColumn.NullValue.decimalValue;
				for (; values < limit; ++values)
				{
					if (inputNull == *values) ++_curGroupNullsCount;
					else { ++_groupAccumCount; return *values; }
				}
			}
			else { ++_groupAccumCount; }
			return acc;
		}
#endif

		#endregion Accumulate
	}
}
