/*
 * Builds and maintains an index over a set of columns, keeping row ids (oids) and per-column
 * values in columns registered in Metadata so that Load can reopen them. When part of the index
 * already exists, Exec sorts the newly added rows through process and merges them in with Merge.
 * On a first build it sorts one column at a time, each within the groups formed by the columns
 * before it, and regroups after every pass. String-backed columns are compared through
 * StringIndexComparer objects in _comparers, an array that AnyComparer shares by reference and
 * that Exec fills only while those columns are open for reading. AnyComparer orders rows column by
 * column.
 */
using C1.DataEngine.Expressions;
using System;
using C1.DataEngine.Functions;
using C1.DataEngine.Files;
using System.Collections.Generic;


namespace C1.DataEngine
{
	internal partial class Index2 : BaseIndex2
	{
		/// <summary>
		/// The indexed columns; its FullName names the index, and its column names are the key for
		/// every Metadata lookup.
		/// </summary>
		MultiColumn _column;
		/// <summary>
		/// Position in _currentValues of the column being sorted during a first build; stays -1
		/// until Exec sets it.
		/// </summary>
		int _currentColumnIndex = -1;
		/// <summary>
		/// Byte size of one item per column, filled by process and used to offset raw read pointers
		/// to the first unindexed row.
		/// </summary>
		int[] lengths;
		Type[] types;
		/// <summary>
		/// Keeps the same _comparers array reference, so comparers that Exec fills in later are
		/// visible to it.
		/// </summary>
		AnyComparer _comparer;
        /// <summary>
        /// Entry i is the StringColumn behind column i, or null when that column's source is not a
        /// StringColumn.
        /// </summary>
        StringColumn[] _stringColumns;
        /// <summary>
        /// Parallel to _stringColumns; entries are non-null only while Exec holds the string
        /// columns open.
        /// </summary>
        StringIndexComparer[] _comparers;
		bool _useAlphabeticalSort;

		public Index2(MultiColumn column)
		{
			_name = column.FullName;
			_column = column;
			// Load runs before types and _stringColumns are built, so it cannot rely on them.
			Load();

			types = new Type[_column.Columns.Length];
			_stringColumns = new StringColumn[_column.Columns.Length];
			_comparers = new StringIndexComparer[_stringColumns.Length];

			for (int i = 0; i < types.Length; i++)
			{
				types[i] = _column.Columns[i].Type;

                _stringColumns[i] = _column.Columns[i].Source as StringColumn;

                if (_stringColumns[i] != null)
                {
                    _useAlphabeticalSort  = true;
                }

			}

			_comparer = new AnyComparer(_column.Columns, _comparers);
		}

		internal override void Load()
		{
			// The oids column is keyed by the list of column names; a MultiColumn with no columns
			// gets no stored index.
			_oids = _column.Columns.Length > 0 ? Metadata.Find("IndexOids", Utils.GetColumnNames(_column), false) : null;
			string[] s = Utils.GetColumnNames(_column);
			if (_oids != null)
			{
				Column[] vc = new Column[_column.Columns.Length];
				// A values key is the column's own name followed by all column names, so p[0] is
				// rewritten per column while p[1..] stays fixed; a single column uses just its own
				// name.
				string[] p = new string[s.Length + 1];
				s.CopyTo(p, 1);
				for (int i = 0; i < _column.Columns.Length; i++)
				{
					if (_column.Columns.Length == 1)
					{
						p = new string[] { _column.Columns[i].FullName };
					}
					else
					{
						p[0] = _column.Columns[i].FullName;
					}
					vc[i] = Metadata.Find("IndexValues", p, false);
					// When no entry matches with false, the lookup is repeated with true and the
					// result is registered as a virtual column under a freshly generated name with
					// the same key.
					if (vc[i] == null)
					{
						vc[i] = Metadata.Find("IndexValues", p, true);
						Metadata.AddVirtual(C1.DataEngine.Column.GenerateName(), vc[i].Table, vc[i].Filename, "IndexValues", p, "", vc[i].DisplayType.FullName, vc[i].Info.Source);
					}
				}
				_values = new MultiColumn(vc);
				_currentValues = _values;
			}
			// Grouping metadata is optional; when present, Exec rebuilds it through CreateGrouping
			// after indexing.
			_groups = Metadata.Find("Grouping", s, false);
		}

		public bool ReadOnly
		{
			get 
			{
				return false;
			}
		}

		internal MultiColumn Column
		{
			get { return _column; }
		}

		/// <summary>
		/// Indexes every row that is not yet indexed.
		/// </summary>
		public override void Exec()
		{
			Exec(_column.UnindexedValues);
		}

		public override void Exec(long count)
		{
			Log.StartOperation((IIndex)this);
			MultiColumn baseColumn = Find.BaseColumnForIndex(_column);
			// Number of leading columns covered by the base index; 0 when there is none.
			int baseNum = baseColumn == null ? 0 : baseColumn.Columns.Length;

			if (_values == null)
			{
				string[] names = Utils.GetColumnNames(_column);

				// Capacity is in bytes, at 8 bytes per row for the long oids.
				_oids = C1.DataEngine.Column.Get((string)null, typeof(long), _column.Columns[0].Table, _column.Count * 8, (Column)null);
				Metadata.Add(_oids, "IndexOids", names, "", "");

				Column[] valuesColumns = new Column[_column.Columns.Length];
				for (int i = 0; i < _column.Columns.Length; i++)
				{
					Column c = _column.Columns[i];
					valuesColumns[i] = C1.DataEngine.Column.Get((string)null, _column.Columns[i].DisplayType, _column.Columns[i].Table, c.Capacity, _column.Columns[i].Source);
					// Leading columns shared with the base index start as copies of its values.
					if (i < baseNum)
					{
						baseColumn.Index.Values.Columns[i].CopyTo(valuesColumns[i]);
					}

					// Same key layout as in Load: the column's own name, then all column names.
					string[] sp = new string[names.Length + 1];
					names.CopyTo(sp, 1);
					sp[0] = _column.Columns[i].FullName;

					Metadata.Add(valuesColumns[i], "IndexValues", sp, "", _column.Columns[i].Info.Source);
				}
				_values = new MultiColumn(valuesColumns);
			}

			// Sizes are in bytes: with Count = 1000 rows, the oids grow to 8000 bytes and a column
			// with ItemSize 4 grows to 4000.
			_oids.Resize(_column.Count * 8);
			for (int j = 0; j < _column.Columns.Length; j++)
			{
				_values.Columns[j].Resize(_column.Count * _values.Columns[j].ItemSize);
			}

			long unindexedCount = Math.Min(count, _column.UnindexedValues);
			// Rows before this position are already indexed; new rows start here.
			long index = _values.Count;

			if (_column.UnindexedValues == 0)
			{
				_currentValues = _values;
				Log.EndOperation((IIndex)this);
				return;
			}

			// Stays null until the index is consistent again at the end of Exec.
			_currentValues = null;

			// Each StringIndexComparer is built over a column opened with BeginRead; both steps
			// are undone after sorting, further below.
			if (_useAlphabeticalSort && _stringColumns != null)
			{
				for (int s = 0; s < _stringColumns.Length; s++)
				{
					if (_stringColumns[s] != null)
					{
						_stringColumns[s].BeginRead(true);
						_comparers[s] = new StringIndexComparer(_stringColumns[s]);
					}
				}
			}

			// Existing data: the new rows are sorted and merged in.
			if (_values.Count > 0)
			{
				// Buffers hold at most 10,000,000 rows; process handles larger counts in chunks.
				int bufIndexLen = (int)Math.Min(unindexedCount, 10000000);

				any[][] bufIndexV = new any[bufIndexLen][];
				for (int i = 0; i < bufIndexLen; i++)
				{
					bufIndexV[i] = new any[_column.Columns.Length];
				}

				_currentValues = _values;
				process(unindexedCount, index, bufIndexV);
			}
			else
			{
				// First build: one pass per column.
				MultiColumn processed = _values;

				// Starts with a single group whose size is the whole row count, so the first pass
				// sorts all rows together.
				Column groups = C1.DataEngine.Column.Get("", typeof(long), (string)null, 8, (Column)null);
				groups.BeginWrite(true);
				groups.Write(0, _column.Count);
				groups.EndWrite(true);

				if (baseColumn != null)
				{
					bool singleBase = baseNum == 1;

					// For each non-base column, an existing projection over the base values is
					// copied if one is found; otherwise a Projection is run.
					for (int i = baseNum; i < _column.Columns.Length; i++)
					{
						Column valuesColumn = Find.Projection(Utils.GetColumnNames(baseColumn.Index.Values), _column.Columns[i]);
						if (valuesColumn != null)
						{
							valuesColumn.CopyTo(_values.Columns[i]);
							continue;
						}

						Projection projection;
						if (singleBase)
						{
							projection = new Projection(baseColumn.Columns[0].Index, _column.Columns[i], _values.Columns[i].Name, true);
						}
						else
						{
							projection = new Projection(baseColumn.Index, _column.Columns[i], _values.Columns[i].Name, true);
						}
						valuesColumn = projection.Exec(null, null);
					}
					baseColumn.Index.Oids.CopyTo(_oids);

					Grouping grouping;
					if (singleBase)
					{
						grouping = new Grouping(baseColumn.Columns[0].Index, false);
					}
					else
					{
						grouping = new Grouping(baseColumn.Index, C1.DataEngine.Column.GenerateName(), (string)null, true);
					}
					grouping.Exec(null, null);
					groups = grouping.Groups;

					Column[] vc0 = new Column[baseNum];
					Array.Copy(processed.Columns, 0, vc0, 0, vc0.Length);
					// _currentValues starts as the base prefix; processed keeps the remaining
					// columns still to sort.
					_currentValues = new MultiColumn(vc0);

					Column[] vc = new Column[processed.Columns.Length - baseNum];
					Array.Copy(processed.Columns, baseNum, vc, 0, vc.Length);
					processed = new MultiColumn(vc);
				}

				// Each pass moves the first column of processed to the end of _currentValues. For
				// columns A, B, C with no base: A is sorted as one group, groups are rebuilt on A,
				// then B is sorted within them, groups are rebuilt on A and B, then C is sorted.
				while (processed.Columns.Length > 0)
				{
					Column processedColumn = processed.Columns[0];
					Column[] vc = new Column[processed.Columns.Length - 1];
					Array.Copy(processed.Columns, 1, vc, 0, vc.Length);
					processed = new MultiColumn(vc);

					vc = new Column[_currentValues != null ? _currentValues.Columns.Length + 1 : 1];
					if (_currentValues != null)
					{
						Array.Copy(_currentValues.Columns, 0, vc, 0, vc.Length - 1);
					}
					vc[vc.Length - 1] = processedColumn;
					_currentValues = new MultiColumn(vc);

					_column.BeginRead(true);

					_currentColumnIndex = _currentValues.Columns.Length - 1;
					int bufIndexLen = (int)Math.Min(unindexedCount, 10000000);
					Exec(processedColumn, processed, groups, unindexedCount, index, bufIndexLen);

					_column.EndRead(true);

					// No regrouping after the last column, since no pass follows it.
					if (processed.Columns.Length > 0)
					{
						Grouping grouping = new Grouping((BaseIndex2)this, C1.DataEngine.Column.GenerateName(), (string)null, true);
						grouping.Exec(null, null);
						groups = grouping.Groups;
					}
				}

				if (groups != null)
				{
					groups.Close(true);
				}
			}

			// Releases the string readers and comparers opened before sorting.
			if (_useAlphabeticalSort && _stringColumns != null)
			{
				for (int s = 0; s < _stringColumns.Length; s++)
				{
					if (_stringColumns[s] != null)
					{
						_stringColumns[s].EndRead(true);
						_comparers[s] = null;
					}
				}
			}

			// Every column is indexed, so the full set of values is current again.
			_currentValues = _values;

			if (_groups != null)
			{
				CreateGrouping();
			}

			Log.EndOperation((IIndex)this);
		}

		/// <summary>
		/// Sorts the new rows in chunks of at most 10,000,000 and merges each chunk into the index.
		/// </summary>
		unsafe void process(long total, long index, any[][] bufIndexV)
		{
			Log.WriteLine("Updating...");

			Column[] vc = new Column[_column.Columns.Length];
			lengths = new int[_column.Columns.Length];
            for (int i = 0; i < lengths.Length; i++)
            {
                Column c = _column.Columns[i];
                lengths[i] = c.ItemSize;
                types[i] = c.Type;
                vc[i] = c;
            }
            MultiColumn mc = new MultiColumn(vc);
            mc.BeginRead(true);

			int len = (int)Math.Min(total, 10000000);
			long[] bufIndex = new long[len];
			long[] ind = new long[len];

			fixed (long* indp = ind)
			{
				byte*[] valuePointers = new byte*[vc.Length];
				while (total > 0)
				{
					len = (int)Math.Min(total, 10000000);
					if (len != bufIndexV.Length)
					{
						bufIndexV = new any[len][];
						for (int i = 0; i < len; i++)
						{
							bufIndexV[i] = new any[vc.Length];
						}
						bufIndex = new long[len];
					}
					// ind starts as the identity permutation 0..len-1, and Utils.sort reorders it
					// by the row values.
					for (int i = 0; i < len; i++)
					{
						ind[i] = i;
					}
					// Each pointer addresses the chunk's first row; for example, row 500 of a
					// column with ItemSize 8 lies 4000 bytes in.
					for (int i = 0; i < valuePointers.Length; i++)
					{
						valuePointers[i] = (byte*)vc[i].PtrRead + index * lengths[i];
					}

					Utils.sort(valuePointers, indp, 0, len - 1, types, _comparers);

					// bufIndex holds the absolute row numbers index..index+len-1, and index
					// advances so the next chunk starts after this one.
					for (long i = 0; i < len; i++)
					{
						bufIndex[i] = index;
						index++;
					}

					Merge(valuePointers, bufIndex, ind, len);

					total -= len;
				}
			}

            mc.EndRead(true);
		}

		/// <summary>
		/// Selects the typed process overload and a scratch buffer of the column's element type;
		/// for a type other than these eight, no overload runs.
		/// </summary>
		void Exec(Column valuesColumn, MultiColumn compoundColumn, Column groups, long total, long index, int bufIndexLen)
		{
			if (valuesColumn.Type == typeof(long))
			{
				long[] valIndex = new long[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(int))
			{
				int[] valIndex = new int[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(short))
			{
				short[] valIndex = new short[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(byte))
			{
				byte[] valIndex = new byte[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(char))
			{
				char[] valIndex = new char[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(double))
			{
				double[] valIndex = new double[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(float))
			{
				float[] valIndex = new float[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
			if (valuesColumn.Type == typeof(decimal))
			{
				decimal[] valIndex = new decimal[bufIndexLen];
				process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, valIndex);
			}
		}

		/// <summary>
		/// Counts the consecutive entries ending at position i that are greater than or equal to x,
		/// scanning backward. For a = {1,3,5,5}, i = 3, x = 5: positions 3 and 2 pass, position 1
		/// stops the scan, and the result is 2. If a[i] &lt; x the result is 0; if no entry is
		/// below x it is i+1. The overloads below differ only in element type.
		/// </summary>
		int find(long[] a, int i, long x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				long l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(int[] a, int i, int x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				int l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(short[] a, int i, short x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				short l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(byte[] a, int i, byte x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				byte l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(char[] a, int i, char x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				char l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(double[] a, int i, double x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				double l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(float[] a, int i, float x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				float l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}

		int find(decimal[] a, int i, decimal x)
		{
			int j = i;
			for (; j >= 0; j--)
			{
				decimal l = a[j];
				if (l < x) break;
			}
			int count = i - j;
			return count;
		}
	}

	/// <summary>
	/// Orders rows of any values by column: the first column that differs decides.
	/// </summary>
	class AnyComparer : System.Collections.Generic.IComparer<any[]>
	{
		Type[] _types;
		StringIndexComparer[] _comparers;

		public AnyComparer(Column[] columns, StringIndexComparer[] stringComparers)
		{
			_types = new Type[columns.Length];
            _comparers = stringComparers;
			for (int i = 0; i < _types.Length; i++)
            {
                _types[i] = columns[i].Type;
            }
		}

		/// <summary>
		/// Iterates over x's length, so y, _types and _comparers must be at least as long. Long
		/// columns that have a comparer compare their longs through StringIndexComparer; all other
		/// listed types compare numerically. Unlisted types, and doubles or floats where either
		/// value is NaN, count as equal and pass on to the next column.
		/// </summary>
		public int Compare(any[] x, any[] y)
		{
			for (int i = 0; i < x.Length; i++)
			{
				if (_types[i] == typeof(long))
				{
                    if (_comparers[i] != null)
                    {
                        int c = _comparers[i].Compare(x[i].longValue, y[i].longValue);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                    else
                    {
                        if (x[i].longValue > y[i].longValue)
                        {
                            return 1;
                        }
                        else if (x[i].longValue < y[i].longValue)
                        {
                            return -1;
                        }
                    }
					
				}
				else if (_types[i] == typeof(int))
				{
					if (x[i].intValue > y[i].intValue)
					{
						return 1;
					}
					else if (x[i].intValue < y[i].intValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(short))
				{
					if (x[i].shortValue > y[i].shortValue)
					{
						return 1;
					}
					else if (x[i].shortValue < y[i].shortValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(byte))
				{
					if (x[i].byteValue > y[i].byteValue)
					{
						return 1;
					}
					else if (x[i].byteValue < y[i].byteValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(char))
				{
					if (x[i].charValue > y[i].charValue)
					{
						return 1;
					}
					else if (x[i].charValue < y[i].charValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(double))
				{
					if (x[i].doubleValue > y[i].doubleValue)
					{
						return 1;
					}
					else if (x[i].doubleValue < y[i].doubleValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(float))
				{
					if (x[i].floatValue > y[i].floatValue)
					{
						return 1;
					}
					else if (x[i].floatValue < y[i].floatValue)
					{
						return -1;
					}
				}
				else if (_types[i] == typeof(decimal))
				{
					if (x[i].decimalValue > y[i].decimalValue)
					{
						return 1;
					}
					else if (x[i].decimalValue < y[i].decimalValue)
					{
						return -1;
					}
				}
			}

			// Every column compared equal.
			return 0;
		}
	}
}
