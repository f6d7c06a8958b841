/*
 * Runs a caller-supplied callback once per group of rows and writes one result value per group.
 * `Exec` resolves the grouping from stored group-by column names, from a given index, or as a
 * single group over all rows. It then narrows the groups to the requested range, prepares or
 * reuses a result column, locks every involved column and calls `process`. `process` walks the
 * group array, whose entries are cumulative end positions, and passes the callback each group's
 * start offset, row count and result slot. `process` depends on `_range` and `_rangeGroups`, which
 * only `Exec` sets, so it must run after `Exec` has prepared them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
	/// <summary>
	/// Defines a method to call when CustomGroupOperation's ResultType is other than bool, string, float or double.
	/// </summary>
	public unsafe delegate void GroupOpCallback(Values[] columns, long offset, long count, Values result, long offsetResult);

	internal partial class CustomGroupOperation : BaseGroupOperation
	{
		public CustomGroupOperation(string name, Type resultType, GroupOpCallback callback)
		{
			Init(name, resultType, callback);
		}

		/// <summary>
		/// Accepts either a MultiColumn or a single column; a single column is wrapped so that
		/// `_column` and `_columns` describe the same sources. A null `groupBy` leaves `_iIndex`
		/// null, which later means one group over all rows.
		/// </summary>
		public CustomGroupOperation(string name, IColumn column, IColumn groupBy, string resultColumn, Type resultType, GroupOpCallback callback)
		{
			Init(name, resultType, callback);
			MultiColumn col = column as MultiColumn != null ? column as MultiColumn : new MultiColumn((ColumnImpl)(column as ColumnImpl));
			_column = col;
			_columns = col.Columns;
			_iIndex = groupBy == null ? null : groupBy.IIndex;
			_resultColumnName = resultColumn;
		}

		private void Init(string name, Type resultType, GroupOpCallback callback)
		{
			_name = name;
			_resultColumnType = resultType;
			_callback = callback;
		}

		/// <summary>
		/// The setter rebuilds `_column` from the new array so the two fields stay consistent.
		/// </summary>
		public override ColumnImpl[] Columns
		{
			set
			{
				_columns = value; _column = new MultiColumn(_columns);
			}
			get
			{
				return _columns;
			}
		}

		public override Type GetResultDisplayType()
		{
			return _resultColumnType;
		}

		/// <summary>
		/// Setting an index clears `_groupByNames`. `Exec` rebuilds `_iIndex` from those names when
		/// they are present, and would otherwise overwrite the index set here.
		/// </summary>
		internal IIndex Index
		{
			set
			{
				_iIndex = value;
				_groupByNames = null;
			}
			get
			{
				return _iIndex;
			}
		}

		public override string GetResultTable()
		{
			if (_columns == null || _columns.Length == 0) 
				return "";
			return _columns[0].Table;
		}

		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			Log.StartOperation(this);
			// A filter takes precedence over a range. A filter with as many entries as the source
			// column is dropped altogether.
			if (filterOids != null) range = null;
			if (filterOids != null && _column.Count == filterOids.Count)
				filterOids = null;
			_filterOids = filterOids;
			_range = range;
			ColumnImpl res = null;

			// Stored group-by names take precedence over any existing index. One name uses that
			// column's own index; several names build a combined MultiColumn index.
			if (_groupByNames != null && _groupByNames.Length == 1)
				_iIndex = Meta.FindByFullname(_groupByNames[0]).Index;
			else if (_groupByNames != null && _groupByNames.Length > 1)
			{
				ColumnImpl[] cols = new ColumnImpl[_groupByNames.Length];
				for(int i = 0; i < _groupByNames.Length; ++i)
				{
					cols[i] = Meta.FindByFullname(_groupByNames[i]);
				}
				_iIndex = new MultiColumn(cols).Index;
			}

			// The index is executed and grouped before its Count and Groups are read below.
			if (_iIndex != null)
			{
				_iIndex.Exec();
				_iIndex.CreateGrouping();
			}

			// The default range spans all index entries, or all rows when there is no index. For
			// example, 10 rows with no index give 0..9.
			_range = range == null ? new Range(0, (_iIndex == null ? _column.Count : _iIndex.Count) - 1) : range;

			// `PrepareOperation` may return an existing result column. It is kept, and it is
			// returned without recomputation if its size matches further down.
			res = Meta.PrepareOperation(this);

			if (res != null)
				_resultColumn = res;

			if (_resultColumn == null)
			{
				// A generated name is based on the table name only when result files are kept.
				bool keepResult = Meta.KeepFiles == KeepFileType.Results;
				string name = String.IsNullOrEmpty(_resultColumnName) ? ColumnImpl.GenerateName(keepResult ? GetResultTable() : null) : _resultColumnName;
				_resultColumn = ColumnImpl.Get(Meta, name, _resultColumnType, 0);
			}

			try
			{
				LockColumns();

				long cnt = _iIndex == null ? _column.Count : _iIndex.Count;
				// Without an index, the whole column becomes one group.
				ColumnImpl groups = _iIndex == null ? Utils.CreateOneGroup(_column.Meta, _column.Count) : _iIndex.Groups;

				// Group entries are cumulative end positions, so the range positions are shifted
				// up by one before looking up the groups that cover a partial range.
				if (_range.Length < cnt)
				{
					long s = _range.StartPosition + 1;
					long e = _range.EndPosition + 1;
					_rangeGroups = Range.GetRange(groups, s, e);
				}
				else
					_rangeGroups = new Range(0, groups.Count - 1);

				// A prepared result whose count equals the number of groups in range is returned
				// as is. The finally block still unlocks the columns.
				if (res != null && res.Count == _rangeGroups.Length)
				{
					Log.EndOperation(this);
					return res;
				}

				Meta.Add(this);

				// Sized as item size times group count: one slot per group in range.
				_resultColumn.Resize(_resultColumn.ItemSize * _rangeGroups.Length);

				_column.BeginRead();
				groups.BeginRead();
				_resultColumn.BeginWrite();
				if (_filterOids != null) _filterOids.BeginRead();
				// `process` runs between the read and write brackets, which enclose all the
				// pointer work on these columns.
				process(groups);
				if (_filterOids != null) _filterOids.EndRead();
				_column.EndRead();
				groups.EndRead();
				_resultColumn.EndWrite();

				Log.EndOperation(this);

				return _resultColumn;

			}
			finally
			{
				UnlockColumns();
			}
		}

		/// <summary>
		/// Example: with group ends [3, 7, 10] and groups 1..2 in range, `prevGroupEnd` starts at
		/// 3. The callbacks are then (start 3, count 4, slot 0) and (start 7, count 3, slot 1).
		/// </summary>
		private unsafe void process(ColumnImpl groups)
		{
#pragma warning disable 0168, 0219
			long* filter_oids = _filterOids == null ? (long*)0 : (long*)_filterOids.PtrRead;
#pragma warning restore 0168, 0219

			// Points one past the last group in range. The 8 is the byte size of one long group
			// entry.
			long* groupsEnd = (long*)((byte*)groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			// The first group in range starts where the group before it ends, or at 0 when the
			// range begins with the first group.
			long prevGroupEnd = _rangeGroups.StartPosition == 0 ? 0 : groups.Read(_rangeGroups.StartPosition - 1, out prevGroupEnd);
			// When the source holds exactly the range's rows, positions are rebased to that slice.
			// In the example above, the starts become 0 and 4.
			long offset = _column.Count == _range.Length && _range.StartPosition > 0 ? prevGroupEnd : 0;
			Values[] cols = new Values[_column.Columns.Length];
			Values res = new Values(_resultColumn);
			for (int i = 0; i < cols.Length; ++i)
			{
				cols[i] = new Values(_column.Columns[i]);
			}

			long offsetRes = 0;
			for (long* group = (long*)groups.PtrRead + _rangeGroups.StartPosition; group < groupsEnd; ++group)
			{
				long cnt = *group - prevGroupEnd;
				_callback(cols, prevGroupEnd - offset, cnt, res, offsetRes);
				++offsetRes;
				prevGroupEnd = *group;
			}

			// One entry per group in range, matching the earlier Resize.
			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// Source column names come first, then the grouping columns. If both stored names and an
		/// index exist, the length follows the index's column count and the index names are written
		/// at the same offset as the stored names.
		/// </summary>
		public override string[] GetColumns()
		{
			int colsCount = _column.Columns.Length;
			int count = colsCount;

			if (_groupByNames != null)
			{
				count = _groupByNames.Length + colsCount;
			}

			if (_iIndex != null)
			{
				count = _iIndex.ColumnsCount + colsCount;
			}

			string[] cols = new string[count];

			Utils.GetColumnNames(_column).CopyTo(cols, 0);

			if (count > colsCount)
			{
				if (_groupByNames != null)
				{
					_groupByNames.CopyTo(cols, colsCount);
				}
				if (_iIndex is BaseIndex)
				{
					cols[colsCount] = _iIndex.Name;
				}
				else if (_iIndex is BaseIndex2)
				{
					Utils.GetColumnNames(((BaseIndex2)_iIndex).Values).CopyTo(cols, colsCount);
				}
			}
			return cols;
		}

		public override string GetSource()
		{
			if (_columns != null && _columns.Length > 0)
				return _columns[0].Info.Source;
			return "";
		}

		/// <summary>
		/// Rebuilds constructor arguments from stored column names. The first name is the source; a
		/// second name becomes the group-by column; with three or more, all names after the first
		/// form one MultiColumn group-by.
		/// </summary>
		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			Type[] types = new Type[3];
			object[] pars = new object[types.Length];
			if (info.OperationColumns.Length == 1)
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(ColumnImpl);
				types[2] = typeof(string);
				pars[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				pars[1] = null;
				pars[2] = info.FullName;
			}
			else if (info.OperationColumns.Length == 2)
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(ColumnImpl);
				types[2] = typeof(string);
				pars[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				pars[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
				pars[2] = info.FullName;
			}
			else
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(MultiColumn);
				types[2] = typeof(string);
				pars[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				ColumnImpl[] restCols = new ColumnImpl[info.OperationColumns.Length - 1];
				for (int i = 1; i < info.OperationColumns.Length; ++i)
				{
					restCols[i - 1] = info.Meta.FindByFullname(info.OperationColumns[i]);
				}
				pars[1] = new MultiColumn(restCols);
				pars[2] = info.FullName;
			}
			return Utils.GetOperation(info, types, pars);
		}

		/// <summary>
		/// The lock set covers the sources, the result, the optional filter, and every column the
		/// index reads. An index that is not a `BaseIndex` is cast to `BaseIndex2`.
		/// </summary>
		protected override ColumnImpl[] GetColumnsForLock()
		{
			List<ColumnImpl> cols = new List<ColumnImpl>();
			cols.AddRange(_columns);
			cols.Add(_resultColumn);
			if (_filterOids != null) cols.Add(_filterOids);
			if (_iIndex != null)
			{
				cols.Add(_iIndex.Oids);
				if (_iIndex.Groups != null)
				{
					cols.Add(_iIndex.Groups);
				}
				if (_iIndex is BaseIndex)
				{
					cols.Add(((BaseIndex)_iIndex).Values);
				}
				else
				{
					cols.AddRange(((BaseIndex2)_iIndex).Values.Columns);
				}
			}
			return cols.ToArray();
		}
	}
}
