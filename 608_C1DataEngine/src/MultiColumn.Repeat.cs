/*
 * MultiColumn joins several ColumnImpl columns into one composite column whose rows are any[]
 * tuples, with one slot per underlying column in constructor order. The constructor builds the
 * composite name, then reuses an index returned by Find.Index or creates an Index2 over this
 * object. BeginRead, BeginWrite, EndRead, EndWrite, Open and Close pass the same call to each
 * column in order. ReadArray and WriteArray move values between each column's raw memory at
 * PtrRead and a jagged any buffer, picking the any field from the column's Type; CopyTo copies raw
 * bytes column by column.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal unsafe partial class MultiColumn : IColumn
	{
		/// <summary>
		/// _columns and _name are assigned before Find.Index(this) runs, so both are set when this
		/// object is passed to the lookup; _bufferAny gets 100000 slots on every construction.
		/// </summary>
		public MultiColumn(ColumnImpl[] columns)
		{
			_columns = columns;
			string[] names = new string[columns.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = columns[i].Name;
			}
			// Column names A and B give the composite name "A#B".
			_name = String.Join("#", names);
			_index = Find.Index(this);
			// A null result from Find.Index means no index was returned, so a new Index2 is built
			// over this composite column.
			if (_index == null)
			{
				_index = new Index2(this);
			}
			_bufferAny = new any[100000];
		}

		internal Metadata Meta
		{
			get
			{
				// The metadata is taken from the first column, so an empty or null column set
				// yields null.
				if (_columns != null && _columns.Length > 0)
				{
					return _columns[0].Meta;
				}
				return null;
			}
		}

		public long Size
		{
			get
			{
				// Size is the sum of the column sizes, and 0 when there are no columns.
				if (_columns == null || _columns.Length < 1)
				{
					return 0L;
				}
				long z = 0;
				for (int i = 0; i < _columns.Length; i++)
				{
					z += _columns[i].Size;
				}
				return z;
			}
		}

		public long Count
		{
			get
			{
				if (_columns == null || _columns.Length < 1)
				{
					return 0;
				}
				// Count is the smallest column count, so only rows present in every column are
				// counted; counts 10, 8 and 12 give 8.
				long z = _columns[0].Count;
				for (int i = 1; i < _columns.Length; i++)
				{
					if (_columns[i].Count < z)
					{
						z = _columns[i].Count;
					}
				}
				return z;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string FullName
		{
			get
			{
				// _columns[0].Table is used as a string here; with no columns the result is "."
				// followed by the name.
				string tableName = (_columns != null && _columns.Length > 0) ? _columns[0].Table : "";
				return $"{tableName}.{_name}";
			}
		}

		public ColumnImpl[] Columns
		{
			get
			{
				return _columns;
			}
		}

		/// <summary>
		/// Returns the number of rows that have not been indexed, or return 0
		/// if the index is up-to-date
		/// </summary>
		public long UnindexedValues
		{
			get
			{
				// Rows beyond the index's count are the unindexed ones; 120 rows with an index
				// count of 100 gives 20.
				return Count - Index.Count;
			}
		}

		public BaseIndex2 Index
		{
			get
			{
				return _index;
			}
			internal set
			{
				_index = value;
			}
		}

		public IIndex IIndex
		{
			get
			{
				return _index;
			}
		}

		public void BeginRead()
		{
			// The four Begin/End loops do not test entries for null, while Open and Close below
			// skip null entries.
			for (int i = 0; i < _columns.Length; i++)
			{
				_columns[i].BeginRead();
			}
		}

		public void BeginWrite()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				_columns[i].BeginWrite();
			}
		}

		public void EndRead()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				_columns[i].EndRead();
			}
		}

		public void EndWrite()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				_columns[i].EndWrite();
			}
		}

		public void Open()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				if (_columns[i] != null)
				{
					_columns[i].Open();
				}
			}
		}

		public void Close()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				if (_columns[i] != null)
				{
					_columns[i].Close();
				}
			}
		}

		/// <summary>
		/// Copies data from a MultiColumn into the underlying buffers
		/// </summary>
		/// <param name="dest">Destination MultiColumn</param>
		/// <param name="offsetFrom">Source offset</param>
		/// <param name="offsetTo">Destination offset</param>
		/// <param name="count">Amount of items to copy</param>
		public void CopyTo(MultiColumn dest, long offsetFrom, long offsetTo, long count)
		{
			// Offsets and count are in rows and are turned into byte amounts with each column's
			// ItemSize; with ItemSize 8, offsetFrom 3 and count 2, bytes 24 up to 40 are copied.
			// dest must have the same columns in the same order and item sizes, since
			// dest.Columns[k] is written through its PtrRead.
			for (int k = 0; k < _columns.Length; k++)
			{
				long itemSize = _columns[k].ItemSize;
				long offsetFrom2 = offsetFrom * itemSize;
				long count2 = count * itemSize;
				long offsetTo2 = offsetTo * itemSize;

				byte* eSrc = (byte*)((long)_columns[k].PtrRead + offsetFrom2 + count2);
				byte* iSrc = (byte*)((long)_columns[k].PtrRead + offsetFrom2);
				byte* iDest = (byte*)((long)dest.Columns[k].PtrRead + offsetTo2);

				// Bytes are copied one at a time up to the end pointer eSrc.
				while (iSrc < eSrc)
				{
					*iDest = *iSrc;
					iSrc += 1;
					iDest += 1;
				}
			}
		}


		public void ReadArray(long offset, any[][] buf, int count)
		{
			// With no columns or a zero count nothing is read and buf is left unchanged.
			if (_columns.Length == 0 || count == 0)
			{
				return;
			}

			// Each column fills slot k of every row, so buf needs at least count rows and each row
			// at least _columns.Length slots; a column whose Type matches none of the branches
			// leaves its slots untouched.
			for (int k = 0; k < _columns.Length; k++)
			{
				if (_columns[k].Type == typeof(long))
				{
					// The row offset is scaled by the element size; for a long column, offset 5
					// starts 40 bytes past PtrRead.
					long* srcL = (long*)((long)_columns[k].PtrRead + offset * sizeof(long));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].longValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(int))
				{
					int* srcL = (int*)((long)_columns[k].PtrRead + offset * sizeof(int));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].intValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(short))
				{
					short* srcL = (short*)((long)_columns[k].PtrRead + offset * sizeof(short));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].shortValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(sbyte))
				{
					// sbyte and byte are one byte wide, so the row offset is already the byte
					// offset.
					sbyte* srcL = (sbyte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						buf[i][k].sbyteValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(byte))
				{
					byte* srcL = (byte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						buf[i][k].byteValue = *srcL++;
					}
				}
				else if (_columns[k].Type == typeof(char))
				{
					char* srcL = (char*)((long)_columns[k].PtrRead + offset * sizeof(char));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].charValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(double))
				{
					double* srcL = (double*)((long)_columns[k].PtrRead + offset * sizeof(double));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].doubleValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(float))
				{
					float* srcL = (float*)((long)_columns[k].PtrRead + offset * sizeof(float));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].floatValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(decimal))
				{
					decimal* srcL = (decimal*)((long)_columns[k].PtrRead + offset * sizeof(decimal));
					for (int i = 0; i < count; i++)
					{
						buf[i][k].decimalValue = *srcL++;
					}

				}
			}
		}

		/// <summary>
		/// order maps the i-th row read to its destination row buf[order[i]]; with order {2, 0, 1}
		/// the first value read lands in buf[2], so order needs count entries, each a valid row of
		/// buf.
		/// </summary>
		public void ReadArray(long offset, any[][] buf, int count, long[] order)
		{
			if (_columns.Length == 0 || count == 0)
			{
				return;
			}

			for (int k = 0; k < _columns.Length; k++)
			{
				if (_columns[k].Type == typeof(long))
				{
					long* srcL = (long*)((long)_columns[k].PtrRead + offset * sizeof(long));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].longValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(int))
				{
					int* srcL = (int*)((long)_columns[k].PtrRead + offset * sizeof(int));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].intValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(short))
				{
					short* srcL = (short*)((long)_columns[k].PtrRead + offset * sizeof(short));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].shortValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(sbyte))
				{
					sbyte* srcL = (sbyte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].sbyteValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(byte))
				{
					byte* srcL = (byte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].byteValue = *srcL++;
					}
				}
				else if (_columns[k].Type == typeof(char))
				{
					char* srcL = (char*)((long)_columns[k].PtrRead + offset * sizeof(char));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].charValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(double))
				{
					double* srcL = (double*)((long)_columns[k].PtrRead + offset * sizeof(double));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].doubleValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(float))
				{
					float* srcL = (float*)((long)_columns[k].PtrRead + offset * sizeof(float));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].floatValue = *srcL++;
					}

				}
				else if (_columns[k].Type == typeof(decimal))
				{
					decimal* srcL = (decimal*)((long)_columns[k].PtrRead + offset * sizeof(decimal));
					for (int i = 0; i < count; i++)
					{
						buf[order[i]][k].decimalValue = *srcL++;
					}
				}
			}
		}

		/// <summary>
		/// Values are written through the same PtrRead pointer that ReadArray uses, at the same
		/// row-scaled offsets.
		/// </summary>
		public void WriteArray(long offset, any[][] buf, int count)
		{
			// With no columns or a zero count nothing is written.
			if (_columns.Length == 0 || count == 0)
			{
				return;
			}

			for (int k = 0; k < _columns.Length; k++)
			{
				if (_columns[k].Type == typeof(long))
				{
					long* srcL = (long*)((long)_columns[k].PtrRead + offset * sizeof(long));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].longValue;
					}
				}
				// These are separate if tests rather than else-if, but a column's Type equals at
				// most one of the listed types, so at most one branch runs per column.
				if (_columns[k].Type == typeof(int))
				{
					int* srcL = (int*)((long)_columns[k].PtrRead + offset * sizeof(int));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].intValue;
					}
				}
				if (_columns[k].Type == typeof(short))
				{
					short* srcL = (short*)((long)_columns[k].PtrRead + offset * sizeof(short));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].shortValue;
					}
				}
				if (_columns[k].Type == typeof(sbyte))
				{
					sbyte* srcL = (sbyte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].sbyteValue;
					}
				}
				if (_columns[k].Type == typeof(byte))
				{
					byte* srcL = (byte*)((long)_columns[k].PtrRead + offset);
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].byteValue;
					}
				}
				if (_columns[k].Type == typeof(char))
				{
					char* srcL = (char*)((long)_columns[k].PtrRead + offset * sizeof(char));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].charValue;
					}
				}
				if (_columns[k].Type == typeof(double))
				{
					double* srcL = (double*)((long)_columns[k].PtrRead + offset * sizeof(double));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].doubleValue;
					}
				}
				if (_columns[k].Type == typeof(float))
				{
					float* srcL = (float*)((long)_columns[k].PtrRead + offset * sizeof(float));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].floatValue;
					}
				}
				if (_columns[k].Type == typeof(decimal))
				{
					decimal* srcL = (decimal*)((long)_columns[k].PtrRead + offset * sizeof(decimal));
					for (int i = 0; i < count; i++)
					{
						*srcL++ = buf[i][k].decimalValue;
					}
				}
			}
		}
	}
}
