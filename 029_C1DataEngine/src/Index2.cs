/*
 * Builds or extends an index over the rows of a MultiColumn, storing per-column index values and
 * the matching row oids as columns recorded in metadata. Load finds previously stored parts. Exec
 * creates any that are missing and then takes one of two paths. If rows are already indexed, newly
 * added rows are sorted in chunks and passed to Merge. Otherwise a fresh index is built one key
 * column at a time, with the grouping recomputed after each column while more remain. When a base
 * index already covers the leading key columns, its values, oids and grouping are reused. All work
 * runs under lock(this) with the involved columns locked through Locker.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.DataEngine
{
	internal partial class Index2 : BaseIndex2
	{
		/// <summary>
		/// Columns locked by the last LockColumns call, kept so UnlockColumns releases exactly that
		/// set.
		/// </summary>
		private ColumnImpl[] _lockColumns;

		/// <summary>
		/// Index covering the leading key columns, as found by Find.BaseColumnForIndex on each
		/// Exec(long); null when there is none.
		/// </summary>
		private MultiColumn _baseCol;
		private MultiColumn _column;
		/// <summary>
		/// Item sizes and element types per source column; types is filled by the constructor and
		/// refreshed by process.
		/// </summary>
		int[] lengths;
		Type[] types;
		/// <summary>
		/// True when any source column is stored as a StringColumn; Exec then opens those for
		/// reading and builds a StringIndexComparer for each.
		/// </summary>
		private bool _useAlphabeticalSort;
		/// <summary>
		/// Stays -1 until the build loop sets it to the position of the column just appended to
		/// _currentValues.
		/// </summary>
		private int _currentColumnIndex;

		/// <summary>
		/// _column must be set before Load, which reads its metadata. _comparers goes to
		/// AnyComparer while its slots are still null; Exec fills the string slots before sorting
		/// and clears them afterwards.
		/// </summary>
		public Index2(MultiColumn column)
		{
			_currentColumnIndex = -1;
			_name = column.FullName;
			_column = column;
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
					_useAlphabeticalSort = true;
				}
			}
			_comparer = new AnyComparer(_column.Columns, _comparers);
		}

		internal override void Load()
		{
			try
			{
				Locker.LockColumns(_column.Columns);

				// Oids are looked up first, and value columns only if oids exist, so an index
				// without stored oids leaves _values as it was.
				_oids = _column.Columns.Length > 0 ? _column.Meta.Find("IndexOids", Utils.GetColumnNames(_column), false) : null;

				string[] colNames = Utils.GetColumnNames(_column);

				if (_oids != null)
				{
					ColumnImpl[] cols = new ColumnImpl[_column.Columns.Length];
					string[] newColNames;

					newColNames = new string[colNames.Length + 1];
					colNames.CopyTo(newColNames, 1);
					for (int i = 0; i < _column.Columns.Length; i++)
					{
						// Uses the same key scheme as BaseIndex2: a one-column key uses just that
						// column's name; otherwise the value column's name goes in front of all
						// the source names.
						if (_column.Columns.Length == 1)
						{
							newColNames = new string[1] { _column.Columns[i].FullName };
						}
						else
						{
							newColNames[0] = _column.Columns[i].FullName;
						}
						cols[i] = _column.Meta.Find("IndexValues", newColNames, false);
						// If no entry matches with the false flag, the search is repeated with
						// true, and the column found is recorded again as a virtual entry under a
						// generated name.
						if (cols[i] == null)
						{
							cols[i] = _column.Meta.Find("IndexValues", newColNames, true);
							_column.Meta.AddVirtual(ColumnImpl.GenerateName(), cols[i].Table, cols[i].Filename, "IndexValues", newColNames, "", cols[i].DisplayType.FullName, cols[i].Info.Source);
						}
					}
					_values = new MultiColumn(cols);
					_currentValues = _values;
				}
				_groups = _column.Columns.Length > 0 ? _column.Meta.Find("Grouping", colNames, false) : null;
			}
			finally
			{
				Locker.UnlockColumns(_column.Columns);
			}
		}

		/// <summary>
		/// Hides the base property instead of overriding it, so through a BaseIndex2 reference the
		/// value is still true.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return false;
			}
		}
		internal MultiColumn Column
		{
			get
			{
				return _column;
			}
		}

		public override void Exec()
		{
			// Indexes every pending row. The nested lock in Exec(long) is reentrant on the same
			// thread.
			lock(this)
				Exec(_column.UnindexedValues);
		}

		public override void Exec(long count)
		{
			lock (this)
			{
				Log.StartOperation(this);

				_baseCol = Find.BaseColumnForIndex(_column);
				// cnt is how many leading key columns the base index already covers; it is 0
				// without one.
				int cnt = _baseCol != null ? _baseCol.Columns.Length : 0;

				if (_values == null)
				{
					try
					{
						Locker.LockColumns(_column.Columns);

						// Load is retried under the column lock so that parts stored since
						// construction are picked up before new ones are made.
						Load();

						if (_values == null)
						{
							string[] colNames = Utils.GetColumnNames(_column);

							// The oids column holds one long (8 bytes) per row; for example, 1,000
							// rows take 8,000 bytes.
							_oids = ColumnImpl.Get(_column.Meta, null, typeof(long), _column.Columns[0].Table, _column.Count * 8, null);
							_column.Meta.Add(_oids, "IndexOids", colNames, "", "");

							ColumnImpl[] cols = new ColumnImpl[_column.Columns.Length];

							for (int i = 0; i < _column.Columns.Length; i++)
							{
								var col = _column.Columns[i];
								cols[i] = ColumnImpl.Get(_column.Meta, null, _column.Columns[i].DisplayType, _column.Columns[i].Table, col.Capacity, _column.Columns[i].Source);
								cols[i].AllowNull = _column.Columns[i].AllowNull;
								cols[i].NullValue = _column.Columns[i].NullValue;

								// Leading columns covered by the base index start as copies of its
								// values.
								if (i < cnt)
								{
									_baseCol.Index.Values.Columns[i].CopyTo(cols[i]);
								}

								string[] newColNames = new string[colNames.Length + 1];
								colNames.CopyTo(newColNames, 1);
								newColNames[0] = _column.Columns[i].FullName;
								_column.Meta.Add(cols[i], "IndexValues", newColNames, "", _column.Columns[i].Info.Source);
							}

							_values = new MultiColumn(cols);
						}
					}
					finally
					{
						Locker.UnlockColumns(_column.Columns);
					}
				}

				try
				{
					LockColumns();

					// Storage grows to the current row count before new rows are indexed; value
					// columns use their own item size.
					_oids.Resize(_column.Count * 8);
					for (int i = 0; i < _column.Columns.Length; i++)
					{
						_values.Columns[i].Resize(_column.Count * _values.Columns[i].ItemSize);
					}

					// total is capped by count, so Exec(count) indexes at most that many pending
					// rows. index is the first row not yet in the index.
					long total = Math.Min(count, _column.UnindexedValues);

					long index = _values.Count;

					// With nothing pending, the full values become current and the method returns;
					// the finally block still unlocks.
					if (_column.UnindexedValues == 0)
					{
						_currentValues = _values;
						Log.EndOperation(this);
						return;
					}
					else
					{
					// While building, _currentValues is null, so without a base index the build
					// loop starts from an empty key prefix.
					_currentValues = null;
					}

					if (_useAlphabeticalSort && _stringColumns != null)
					{
						for (int i = 0; i < _stringColumns.Length; i++)
						{
							if (_stringColumns[i] != null)
							{
								_stringColumns[i].BeginRead();
								_comparers[i] = new StringIndexComparer(_stringColumns[i], _column.Columns[i].AllowNull, _column.Columns[i].NullValue.longValue);
							}
						}
					}

					// A non-empty index is updated by merging the new rows; an empty one is built
					// from scratch.
					if (_values.Count > 0) // UpdateIndex
					{
						// Buffers hold at most 10,000,000 rows; larger totals are processed in
						// chunks.
						int bufIndexLen = (int)Math.Min(total, 10000000);
						var bufIndexV = new any[bufIndexLen][];
						for (int i1 = 0; i1 < bufIndexLen; i1++)
						{
							bufIndexV[i1] = new any[_column.Columns.Length];
						}
						_currentValues = _values;

						process(total, index, bufIndexV);
					}
					else // CreateIndex, Index_LinkToMC
					{
						MultiColumn indexValues = _values;

						// The initial groups column holds one long at position 0, the row count.
						// It serves as the groups input until a Grouping replaces it.
						ColumnImpl indexGroups = ColumnImpl.Get(_column.Meta, "", typeof(long), null, 8, null);
						indexGroups.BeginWrite();
						indexGroups.Write(0, _column.Count);
						indexGroups.EndWrite();

						do
						{
							// project
							if (_baseCol != null)
							{
								// columns in base index
								bool single = cnt == 1;
								// Each column after the covered prefix is copied from an existing
								// projection over the base index values when one exists. Otherwise
								// a new Projection is run, named after the value column.
								for (int i = cnt; i < _column.Columns.Length; i++)
								{
									var col = Find.Projection(Utils.GetColumnNames(_baseCol.Index.Values), _column.Columns[i]);
									if (col != null)
									{
										col.CopyTo(_values.Columns[i]);
									}
									else
									{
										var p = single && _baseCol.Columns[0].Index.Values != null ? new Projection(_baseCol.Columns[0].Index, _column.Columns[i], _values.Columns[i].Name, true) : new Projection(_baseCol.Index, _column.Columns[i], _values.Columns[i].Name, true);
										col = p.Exec(null, null);
									}
								}

								_baseCol.Index.Oids.CopyTo(_oids);

								// groups
								var g = single && _baseCol.Columns[0].Index.Values != null ? new Grouping(_baseCol.Columns[0].Index, false) : new Grouping(_baseCol.Index, ColumnImpl.GenerateName(), null, true);
								// The base index's grouping seeds indexGroups. _currentValues is
								// then split so the covered prefix counts as done, and indexValues
								// keeps only the columns still to process.
								g.Exec(null, null);
								indexGroups = g.Groups;

								// only first columns are found
								ColumnImpl[] newCols = new ColumnImpl[cnt];
								Array.Copy(indexValues.Columns, 0, newCols, 0, newCols.Length);
								_currentValues = new MultiColumn(newCols);

								newCols = new ColumnImpl[indexValues.Columns.Length - cnt];
								Array.Copy(indexValues.Columns, cnt, newCols, 0, newCols.Length);
								indexValues = new MultiColumn(newCols);
							}

							// no joins
							while (indexValues.Columns.Length > 0)
							{
								// Each pass moves the next column from indexValues to the end of
								// _currentValues; for example, key (A,B,C) with prefix (A) runs B,
								// then C.
								var col = indexValues.Columns[0];

								// remove first column
								ColumnImpl[] newCols = new ColumnImpl[indexValues.Columns.Length - 1];
								Array.Copy(indexValues.Columns, 1, newCols, 0, newCols.Length);
								indexValues = new MultiColumn(newCols);

								// add column to index
								newCols = new ColumnImpl[_currentValues != null ? _currentValues.Columns.Length + 1 : 1];
								if (_currentValues != null)
								{
									Array.Copy(_currentValues.Columns, 0, newCols, 0, newCols.Length - 1);
								}
								newCols[newCols.Length - 1] = col;
								_currentValues = new MultiColumn(newCols);
								_column.BeginRead();

								_currentColumnIndex = _currentValues.Columns.Length - 1;
								int bufIndexLen = (int)Math.Min(total, 10000000);
								// Processes col against the current groups; the type dispatch
								// picks the scratch buffer type.
								this.Exec(col, indexValues, indexGroups, total, index, bufIndexLen);

								_column.EndRead();

								// Groups are recomputed over the extended prefix only when another
								// column follows.
								if (indexValues.Columns.Length > 0)
								{
									// grouping
									var g = new Grouping(this, ColumnImpl.GenerateName(), null, true);
									g.Exec(null, null);
									indexGroups = g.Groups;
								}
							}

							if (indexGroups != null)
							{
								indexGroups.Close();
							}
						}
						while (indexValues.Columns.Length > 0);
					}

					// The string columns opened for reading above are closed, and their comparers
					// are cleared.
					if (_useAlphabeticalSort && _stringColumns != null)
					{
						for (int i = 0; i < _stringColumns.Length; i++)
						{
							if (_stringColumns[i] != null)
							{
								_stringColumns[i].EndRead();
								_comparers[i] = null;
							}
						}
					}

					_currentValues = _values;

					// A grouping that existed when the index was loaded is rebuilt to match the
					// new values.
					if (_groups != null)
					{
						CreateGrouping();
					}
				}
				finally
				{
					UnlockColumns();
				}
				Log.EndOperation(this);
			}
		}

		/// <summary>
		/// Merges rows from index onward into an existing index. Each chunk of up to 10,000,000
		/// rows gets a permutation bufIndex1 sorted by the chunk's values, read through ptrs set to
		/// the chunk's first row in each source column. It also gets bufIndex, holding the absolute
		/// row numbers, and both go to Merge. For example, 25,000,000 pending rows run as chunks of
		/// 10M, 10M and 5M.
		/// </summary>
		unsafe private void process(long total, long index, any[][] bufIndexV)
		{
			Log.WriteLine("Updating...");

			ColumnImpl[] cols = new ColumnImpl[_column.Columns.Length];

			lengths = new int[_column.Columns.Length];
			for (int i = 0; i < lengths.Length; i++)
			{
				ColumnImpl src = _column.Columns[i];
				lengths[i] = src.ItemSize;
				types[i] = src.Type;
				cols[i] = src;
			}

			var mc = new MultiColumn(cols);
			mc.BeginRead();

			int len = (int)Math.Min(total, 10000000);
			long[] bufIndex = new long[len];
			long[] bufIndex1 = new long[len];
			fixed (long* bufIndex0 = bufIndex1)
			{
				byte*[] ptrs = new byte*[cols.Length];

				while (total > 0)
				{
					// preload buffers
					len = (int)Math.Min(total, 10000000);
					// Only a shorter final chunk differs from the first length; bufIndex1 keeps
					// its first, larger size.
					if (len != bufIndexV.Length)
					{
						bufIndexV = new any[len][];
						for (int i = 0; i < len; i++)
						{
							bufIndexV[i] = new any[cols.Length];
						}
						bufIndex = new long[len];
					}

					for (int i = 0; i < len; i++)
					{
						bufIndex0[i] = i;
					}
					for (int i = 0; i < _column.Columns.Length; i++)
					{
						// Points at row index of column i; for example, row 500 of an 8-byte
						// column starts 4,000 bytes in.
						long offset = index * lengths[i];
						ptrs[i] = (byte*)cols[i].PtrRead + offset;
					}
					Utils.sort(ptrs, bufIndex0, 0, len - 1, types, _comparers);

					// index advances past the chunk here, so the next iteration reads the
					// following rows.
					for (int i = 0; i < len; i++)
					{
						bufIndex[i] = index;
						index++;
					}

					Merge(ptrs, bufIndex, bufIndex1, len);

					total -= len;
				}
			}

			mc.EndRead();
		}

		/// <summary>
		/// Locks the source columns, stored values and oids, plus the base index's values and oids
		/// when there is one. Derived classes can override it to add more columns.
		/// </summary>
		protected virtual ColumnImpl[] GetColumnsForLock()
		{
			List<ColumnImpl> cols = new List<ColumnImpl>();
			cols.AddRange(_column.Columns);
			cols.AddRange(_values.Columns);
			cols.Add(_oids);
			if (_baseCol != null)
			{
				cols.AddRange(_baseCol.Index.Values.Columns);
				cols.Add(_baseCol.Index.Oids);
			}

			return cols.ToArray();
		}

		protected void LockColumns()
		{
			_lockColumns = GetColumnsForLock();
			Locker.LockColumns(_lockColumns);
		}

		protected void UnlockColumns()
		{
			Locker.UnlockColumns(_lockColumns);
			_lockColumns = null;
		}

		private void Exec(ColumnImpl valuesColumn, MultiColumn compoundColumn, ColumnImpl groups, long total, long index, int bufIndexLen)
		{
			// Dispatches on element type to the typed process overload, with a scratch array of
			// bufIndexLen elements; a type with no branch does nothing here.
			if (valuesColumn.Type == typeof(long)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new long[bufIndexLen]);
			if (valuesColumn.Type == typeof(int)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new int[bufIndexLen]);
			if (valuesColumn.Type == typeof(short)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new short[bufIndexLen]);
			if (valuesColumn.Type == typeof(sbyte)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new sbyte[bufIndexLen]);
			if (valuesColumn.Type == typeof(byte)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new byte[bufIndexLen]);
			if (valuesColumn.Type == typeof(char)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new char[bufIndexLen]);
			if (valuesColumn.Type == typeof(double)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new double[bufIndexLen]);
			if (valuesColumn.Type == typeof(float)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new float[bufIndexLen]);
			if (valuesColumn.Type == typeof(decimal)) this.process(valuesColumn, compoundColumn, groups, total, index, bufIndexLen, new decimal[bufIndexLen]);
		}

		/// <summary>
		/// Scans backward from i and counts how many consecutive entries ending at i are &gt;= x.
		/// For example, a = {1,3,5,7}, i = 3, x = 4 gives 2. If a[i] &lt; x the result is 0, and if
		/// all are &gt;= x it is i + 1. The overloads below repeat this for other element types.
		/// </summary>
		private int find(long[] a, int i, long x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(int[] a, int i, int x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(short[] a, int i, short x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(sbyte[] a, int i, sbyte x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(byte[] a, int i, byte x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(char[] a, int i, char x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(double[] a, int i, double x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(float[] a, int i, float x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}

		private int find(decimal[] a, int i, decimal x)
		{
			int c = i;
			while (c >= 0 && a[c] >= x) c--;
			return i - c;
		}
	}
}
