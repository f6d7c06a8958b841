#pragma warning disable 114 // C# will not warn about the implicit hiding of the _name field
namespace C1.DataEngine
{
	/// <summary>
	/// "First" aggregate. For each group it returns the first value that is not the column's null
	/// marker, converted to the accumulator type. The class provides an overload for every pair of
	/// result and column type, in both array and pointer form. Group state lives in
	/// _groupAccumCount, which InitAccumulator resets.
	/// </summary>
	internal class First : AggregateBase
	{
		// ** ctor

		public First(ColumnImpl column, IColumn groupBy, string resultColumn)
			: base(column, groupBy, resultColumn)
		{
			// Both constructors set the same name. This one also hands the source column, grouping
			// column and result column name to the base class.
			this._name = "First";
		}

		/// <summary>
		/// Leaves all base-class state at whatever the parameterless base constructor sets; only
		/// the name is assigned here.
		/// </summary>
		public First()
		{
			this._name = "First";
		}

		// ** overrides
		internal override void InitAccumulator(out long acc)
		{
			// Must run at the start of every group. Clearing _groupAccumCount is what makes the
			// next Accumulate call seed acc from its first element. The 0 written to acc survives
			// only if Accumulate is never called for the group.
			_groupAccumCount = 0;
			acc = 0L;
		}

		/// <summary>
		/// First value of a group from a slice of long values, with long as the result type. Each
		/// call handles one chunk: values[offset] through values[offset + count - 1].
		/// </summary>
		internal override long Accumulate(long acc, long[] values, int offset, int count)
		{
			// The seed runs only on the first call after InitAccumulator, and it reads
			// values[offset] before anything else, so offset must be a valid index even when count
			// is 0. If the rest of this call finds only null markers, or is cancelled first, the
			// seed is what gets returned. A group made only of markers therefore yields the marker
			// itself, converted to the result type.
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			// With nulls disallowed, no value past the seed is looked at and _cancelled is never
			// read. The group keeps the value it was seeded with on its first call, and every
			// later call returns acc unchanged. The same holds with nulls allowed once a call has
			// yielded a value.
			if (_allowNull && _groupAccumCount == 0)
			{
				// The marker is read once before the loop. Each column type compares against its
				// own marker field: a for long, b for int, c for short, d for sbyte, e for byte, f
				// for char, g for double, h for float, i for decimal.
				var v = AggregateDefaults.NullValue.a;
				// The loop stops at the first value that is not the marker, or as soon as
				// _cancelled is true, whichever comes first. Every marker passed before that is
				// added to nullCount. Example with marker M and chunk [M, M, 5, 9]: nullCount
				// grows by 2, 5 is returned, and 9 is never read.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Plain == is used. For double and float columns a NaN never equals anything,
					// so a NaN in the column is never counted as null and is returned as a value.
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						// Incremented once at most per call, because the method returns on the
						// next line. _groupAccumCount therefore counts the call that yielded a
						// value and every call after it, not rows.
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				// Counts the call without reading any value. Three chunks for one group leave
				// _groupAccumCount at 3 and acc at the seed from the first chunk.
				_groupAccumCount++;
			}

			// Reached only when no non-marker value was found in this call, the loop was
			// cancelled, nulls are disallowed, or an earlier call already yielded a value.
			return acc;
		}

		/// <summary>
		/// Same steps as the array overload above, over raw memory. values must point at count
		/// readable elements. It must point at at least one element even when count is 0, because
		/// *values is read for the seed before count is used.
		/// </summary>
		internal override unsafe long Accumulate(long acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				// Reads the first element through the pointer with no bounds check.
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				// end is one past the last element. Pointer arithmetic scales by element size, so
				// count is in elements, not bytes: for long* and count 3, end lies 24 bytes past
				// values.
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				// Advances the local copy of the pointer only; the caller's pointer is passed by
				// value and is left where it was.
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Every overload below repeats the steps of the long[] overload: seed on the first call,
		/// skip and count markers, stop on cancel, return the first value found. Only the column
		/// type, its marker field and the conversion to the result type differ.
		/// </summary>
		internal override long Accumulate(long acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		/// <summary>
		/// Pointer form of the int[] overload. The same rule applies: at least one readable element
		/// is needed for the seed even when count is 0.
		/// </summary>
		internal override unsafe long Accumulate(long acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override long Accumulate(long acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// sbyte widens to long with its sign kept: -1 stays -1.
		/// </summary>
		internal override long Accumulate(long acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// byte widens to long with zero extension: 255 stays 255.
		/// </summary>
		internal override long Accumulate(long acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override long Accumulate(long acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to long truncates toward zero: 2.9 gives 2 and -2.9 gives -2. For NaN or
		/// magnitudes outside the long range, the result is unspecified in an unchecked context.
		/// </summary>
		internal override long Accumulate(long acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (long)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (long)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, double* values, long count)
		{
			// Pointer form of the double[] overload, with the same truncation toward zero.
			if (_groupAccumCount == 0)
			{
				acc = (long)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (long)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override long Accumulate(long acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (long)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (long)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe long Accumulate(long acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (long)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (long)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to long truncates the fraction, so 12.75m gives 12. It throws OverflowException
		/// when the value lies outside the long range, even in an unchecked context.
		/// </summary>
		internal override long Accumulate(long acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (long)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (long)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal[] overload, with the same OverflowException outside the long
		/// range.
		/// </summary>
		internal override unsafe long Accumulate(long acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (long)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (long)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#region ** int

		/// <summary>
		/// Same reset rule as the long accumulator. The result type is now int, so every wider or
		/// floating-point column is narrowed.
		/// </summary>
		internal override void InitAccumulator(out int acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// In an unchecked context, long to int keeps the low 32 bits: 4294967301 (2^32 + 5)
		/// becomes 5.
		/// </summary>
		internal override int Accumulate(int acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to int truncation in an unchecked context:
		/// 4294967301 becomes 5.
		/// </summary>
		internal override unsafe int Accumulate(int acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe int Accumulate(int acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to int truncates toward zero: 7.99 gives 7. Out-of-range values and NaN give an
		/// unspecified result in an unchecked context.
		/// </summary>
		internal override int Accumulate(int acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override int Accumulate(int acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe int Accumulate(int acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (int)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to int truncates the fraction and throws OverflowException outside the int
		/// range. For example, 3000000000m throws.
		/// </summary>
		internal override int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal[] overload, with the same OverflowException outside the int
		/// range.
		/// </summary>
		internal override unsafe int Accumulate(int acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (int)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (int)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** short

		/// <summary>
		/// Same reset rule. The result type is short, so long, int, char, floating-point and
		/// decimal columns are narrowed.
		/// </summary>
		internal override void InitAccumulator(out short acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// In an unchecked context, long to short keeps the low 16 bits: 70000 becomes 4464.
		/// </summary>
		internal override short Accumulate(short acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to short keeping the low 16 bits: 70000
		/// becomes 4464.
		/// </summary>
		internal override unsafe short Accumulate(short acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// int to short wraps the same way as long to short in an unchecked context: 40000 becomes
		/// -25536.
		/// </summary>
		internal override short Accumulate(short acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe short Accumulate(short acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override short Accumulate(short acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to short throws OverflowException outside -32768..32767, even in an unchecked
		/// context.
		/// </summary>
		internal override short Accumulate(short acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe short Accumulate(short acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (short)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (short)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** sbyte

		/// <summary>
		/// Same reset rule. The result type is sbyte, so every column type except sbyte is
		/// narrowed.
		/// </summary>
		internal override void InitAccumulator(out sbyte acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// In an unchecked context, long to sbyte keeps the low 8 bits as signed: 200 becomes -56
		/// and 256 becomes 0.
		/// </summary>
		internal override sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to sbyte keeping the low 8 bits: 200 becomes
		/// -56.
		/// </summary>
		internal override unsafe sbyte Accumulate(sbyte acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe sbyte Accumulate(sbyte acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// byte to sbyte reinterprets the bits: 200 becomes -56, and values up to 127 are
		/// unchanged.
		/// </summary>
		internal override sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override sbyte Accumulate(sbyte acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to sbyte throws OverflowException outside -128..127; 5.9m gives 5.
		/// </summary>
		internal override sbyte Accumulate(sbyte acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe sbyte Accumulate(sbyte acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (sbyte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (sbyte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** byte

		/// <summary>
		/// Same reset rule. The result type is byte, so signed columns lose their sign.
		/// </summary>
		internal override void InitAccumulator(out byte acc)
		{
			_groupAccumCount = 0;
			acc = 0;
		}

		/// <summary>
		/// In an unchecked context, long to byte keeps the low 8 bits: 300 becomes 44.
		/// </summary>
		internal override byte Accumulate(byte acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to byte keeping the low 8 bits: 300 becomes
		/// 44.
		/// </summary>
		internal override unsafe byte Accumulate(byte acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override byte Accumulate(byte acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override byte Accumulate(byte acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// sbyte to byte reinterprets the bits: -1 becomes 255 and -128 becomes 128.
		/// </summary>
		internal override byte Accumulate(byte acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override byte Accumulate(byte acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to byte truncates toward zero: 255.9 gives 255. Values outside 0..255 give an
		/// unspecified result in an unchecked context.
		/// </summary>
		internal override byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe byte Accumulate(byte acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to byte throws OverflowException for values outside 0..255, such as -1m or 256m;
		/// 12.9m gives 12.
		/// </summary>
		internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (byte)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		/// <summary>
		/// Pointer form of the decimal[] overload, with the same OverflowException outside 0..255.
		/// </summary>
		internal override unsafe byte Accumulate(byte acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (byte)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (byte)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}


		#endregion

		#region ** char

		/// <summary>
		/// Same reset rule. The zero char written here is the result only for a group that never
		/// reaches Accumulate.
		/// </summary>
		internal override void InitAccumulator(out char acc)
		{
			_groupAccumCount = 0;
			acc = '\x00';
		}

		/// <summary>
		/// In an unchecked context, long to char keeps the low 16 bits: 65601 becomes 'A' (65).
		/// </summary>
		internal override char Accumulate(char acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to char keeping the low 16 bits.
		/// </summary>
		internal override unsafe char Accumulate(char acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe char Accumulate(char acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to char truncates toward zero: 65.7 gives 'A'. Values outside 0..65535 give an
		/// unspecified result in an unchecked context.
		/// </summary>
		internal override char Accumulate(char acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override char Accumulate(char acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe char Accumulate(char acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to char throws OverflowException outside 0..65535.
		/// </summary>
		internal override char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal[] overload, with the same OverflowException outside
		/// 0..65535.
		/// </summary>
		internal override unsafe char Accumulate(char acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (char)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (char)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** double

		/// <summary>
		/// Same reset rule. Integer columns convert to double exactly only up to 2^53 in magnitude.
		/// </summary>
		internal override void InitAccumulator(out double acc)
		{
			_groupAccumCount = 0;
			acc = 0.0;
		}

		/// <summary>
		/// long to double rounds once past 2^53: 9007199254740993 becomes 9007199254740992.
		/// </summary>
		internal override double Accumulate(double acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to double rounding past 2^53.
		/// </summary>
		internal override unsafe double Accumulate(double acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// int to double is always exact, because every int fits in the 53-bit significand.
		/// </summary>
		internal override double Accumulate(double acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe double Accumulate(double acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override double Accumulate(double acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override double Accumulate(double acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override double Accumulate(double acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override double Accumulate(double acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// No conversion is needed; the value is returned as stored.
		/// </summary>
		internal override double Accumulate(double acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)(*values);
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// float to double is exact. A float NaN stays NaN and is never matched as a marker.
		/// </summary>
		internal override double Accumulate(double acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe double Accumulate(double acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to double rounds to the nearest double and never throws. For example, 0.1m
		/// becomes the double closest to 0.1.
		/// </summary>
		internal override double Accumulate(double acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(double)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (double)(double)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal[] overload, with the same rounding and no exception.
		/// </summary>
		internal override unsafe double Accumulate(double acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (double)(double)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (double)(*values);
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** float

		/// <summary>
		/// Same reset rule. Integer columns convert to float exactly only up to 2^24 in magnitude.
		/// </summary>
		internal override void InitAccumulator(out float acc)
		{
			_groupAccumCount = 0;
			acc = 0.0f;
		}

		/// <summary>
		/// long to float rounds once past 2^24: 16777217 becomes 16777216.
		/// </summary>
		internal override float Accumulate(float acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with long to float rounding past 2^24.
		/// </summary>
		internal override unsafe float Accumulate(float acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// int to float rounds the same way: 16777217 becomes 16777216.
		/// </summary>
		internal override float Accumulate(float acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}
		
		internal override unsafe float Accumulate(float acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override float Accumulate(float acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override float Accumulate(float acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override float Accumulate(float acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override float Accumulate(float acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to float rounds to nearest. Magnitudes beyond the float range become infinity
		/// rather than throwing.
		/// </summary>
		internal override float Accumulate(float acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override float Accumulate(float acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe float Accumulate(float acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)(*values);
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// decimal to float rounds and never throws.
		/// </summary>
		internal override float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(float)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  (float)(float)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal[] overload, with the same rounding and no exception.
		/// </summary>
		internal override unsafe float Accumulate(float acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (float)(float)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (float)(*values);
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		#endregion

		#region ** decimal

		/// <summary>
		/// Same reset rule. Integer and char columns convert to decimal exactly.
		/// </summary>
		internal override void InitAccumulator(out decimal acc)
		{
			_groupAccumCount = 0;
			acc = 0m;
		}

		/// <summary>
		/// long to decimal is exact for every long value.
		/// </summary>
		internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.a;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Same steps as the long* overload, with an exact long to decimal conversion.
		/// </summary>
		internal override unsafe decimal Accumulate(decimal acc, long* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.a;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.b;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, int* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.b;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.c;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, short* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.c;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override decimal Accumulate(decimal acc, sbyte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.d;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, sbyte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.d;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.e;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, byte* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.e;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.f;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, char* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.f;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// double to decimal throws OverflowException for NaN, for infinity and for magnitudes
		/// beyond the decimal range, whether or not the context is checked.
		/// </summary>
		internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.g;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form of the double[] overload, with the same OverflowException cases on
		/// conversion.
		/// </summary>
		internal override unsafe decimal Accumulate(decimal acc, double* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.g;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)*values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// float to decimal throws OverflowException for NaN, for infinity and for magnitudes
		/// beyond the decimal range.
		/// </summary>
		internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.h;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		internal override unsafe decimal Accumulate(decimal acc, float* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = (decimal)(*values);
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.h;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return (decimal)(*values);
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Column and result types match, so values are returned without conversion.
		/// </summary>
		internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			if (_groupAccumCount == 0)
			{
				acc = values[offset];
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var v = AggregateDefaults.NullValue.i;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (v == values[offset + i])
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return values[offset + i];
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}

		/// <summary>
		/// Pointer form with matching types, so no conversion and no exception.
		/// </summary>
		internal override unsafe decimal Accumulate(decimal acc, decimal* values, long count)
		{
			if (_groupAccumCount == 0)
			{
				acc = *values;
			}

			if (_allowNull && _groupAccumCount == 0)
			{
				var end = values + count;
				var v = AggregateDefaults.NullValue.i;
				for (; values < end && !_cancelled; values++)
				{
					if (v == *values)
					{
						nullCount++;
					}
					else
					{
						_groupAccumCount++;
						return  *values;
					}
				}
			}
			else
			{
				_groupAccumCount++;
			}

			return acc;
		}


		#endregion
	}
}
#pragma warning restore 114
