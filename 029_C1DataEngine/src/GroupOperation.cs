using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	/// <summary>
	/// Group operation. Uses for grouping in cubes
	/// </summary>
	internal partial class GroupOperation: BaseGroupOperation
	{
		public GroupOperation(ColumnImpl column, ColumnImpl groupBy, string resultColumn)
			: base()
		{
			// This buffer holds group boundary values for the current block. findGroupNum searches
			// it, so it must stay MAX_GROUPS_COUNT long.
			_groupBuf = new long[MAX_GROUPS_COUNT];
			_name = "group_noop";
			_resultColumnName = resultColumn;
			// A null groupBy leaves no index, and Exec then takes the path with no grouping.
			_iIndex = (groupBy == null ? null : groupBy.Index);
			_column = column;
			_columns = new ColumnImpl[] { column };
			_resName = column.Name;
		}

		public GroupOperation(ColumnImpl column, MultiColumn groupBy, string resultColumn)
			: base()
		{
			_groupBuf = new long[MAX_GROUPS_COUNT];
			_name = "group_noop";
			_resultColumnName = resultColumn;
			_iIndex = (groupBy == null ? null : groupBy.Index);
			_column = column;
			_columns = new ColumnImpl[] { column };
			_resName = column.Name;
		}

#if REPEATED_MEMBER
		public GroupOperation()
		{
			_groupBuf = new long[MAX_GROUPS_COUNT];
			_name = "group_noop";
		}
#endif

		/// <summary>
		/// Gets object Columns
		/// </summary>
#if REPEATED_MEMBER
		public override ColumnImpl[] Columns
		{
			get
			{
				return _columns;
			}
			set
			{
				_columns = value;
				// _column always follows the first entry of Columns, and it is null when the array
				// is null or empty.
				_column = (_columns == null || _columns.Length == 0 ? null : _columns[0]);
			}
		}
#endif

		/// <summary>
		/// Gets result column name
		/// </summary>
		public string ResultColumnName
		{
			get { return _resultColumnName; }
			set { _resultColumnName = value; }
		}

		internal string[] GroupBy
		{
			get { return _groupByNames; }
			set { _groupByNames = value; }
		}

		/// <summary>
		/// Gets type for result column
		/// </summary>
		/// <returns></returns>
#if REPEATED_MEMBER
		public override Type GetResultDisplayType()
		{
			return _column.DisplayType;
		}
#endif


#if REPEATED_MEMBER
		internal IIndex Index
		{
			get
			{
				return _iIndex;
			}
			set
			{
				_iIndex = value;
				// Assigning an index directly clears the group-by names, so Exec will not replace
				// this index with one built from names.
				_groupByNames = null;
			}
		}
#endif

		/// <summary>
		/// Gets result table name for operation
		/// </summary>
		/// <returns></returns>
#if REPEATED_MEMBER
		public override string GetResultTable()
		{
			// Without a source column the table name is the empty string.
			if(_column == null)
			{
				return "";
			}
			return _column.Table;
		}
#endif

#if REPEATED_MEMBER
		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			Log.StartOperation(this);
			// A filter always takes precedence over a row range. The two are never applied
			// together.
			if (filterOids != null)
			{
				range = null;
			}
			// A filter that covers as many oids as the column has rows is dropped and treated as
			// no filter. That way the filtered path runs only for real subsets.
			if (filterOids != null && _column.Count == filterOids.Count)
			{
				filterOids = null;
			}
			_filterOids = filterOids;
			_range = range;
			// When group-by names are set, they rebuild the index each time Exec runs. One name
			// uses that column's own index, and several names use a MultiColumn index.
			if (_groupByNames != null && _groupByNames.Length == 1)
			{
				_iIndex = Meta.FindByFullname(_groupByNames[0]).Index;
			}
			else if(_groupByNames != null && _groupByNames.Length > 1)
			{
				ColumnImpl[] columns = new ColumnImpl[_groupByNames.Length];
				for(int i = 0; i < _groupByNames.Length; ++i)
				{
					columns[i] = Meta.FindByFullname(_groupByNames[i]);
				}
				_iIndex = new MultiColumn(columns).Index;
			}
			// Groups and Oids are read further down, so the index has to be executed and its
			// grouping built before anything uses them.
			if(_iIndex != null)
			{
				_iIndex.Exec();
				_iIndex.CreateGrouping();
			}
			// Once a range is set it is measured in index entries when an index exists and in
			// column rows when it does not. This has to run after the index has executed, so that
			// _iIndex.Count is current.
			_range = (range == null ? new Range(0, _iIndex == null ? _column.Count - 1 : _iIndex.Count - 1) : range);
			// If PrepareOperation returns a column, the operation returns it at once. No result
			// column is created and no columns are locked.
			ColumnImpl existing = Meta.PrepareOperation(this);
			if (existing != null)
			{
				Log.EndOperation(this);
				return existing;
			}
			bool generateResultColumn = _resultColumn == null;
			if (generateResultColumn)
			{
				string resultColumnName = String.IsNullOrEmpty(_resultColumnName) ? ColumnImpl.GenerateName(GetResultTable()) : _resultColumnName;
				_resultColumn = ColumnImpl.Get(Meta, resultColumnName, GetResultDisplayType(), _column.ItemSize, _column.Source);
			}
			try
			{
				// Locking happens inside the try block, so the finally block always unlocks, even
				// when processing throws. The set of columns locked comes from GetColumnsForLock.
				LockColumns();
				if (generateResultColumn)
				{
					// A newly generated result column starts out empty. A column that was assigned
					// earlier keeps its existing count.
					_resultColumn.Count = 0;
				}
				_allowNull = _column.AllowNull;
				// The result takes on null support from the source column, and its null marker is
				// the result type's default value.
				if (_allowNull)
				{
					_resultColumn.AllowNull = true;
					_resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
				}
				// Without an index there are no groups. The result is registered under the source
				// column alone, and the original range is used when one was given, or otherwise
				// the full column.
				if (_iIndex == null)
				{
					Meta.Add(_resultColumn, _name, new string[] { _column.FullName }, "", "");
					// The original argument is used here rather than _range, which line 144 has
					// already filled in.
					_range = range ?? new Range(0, _column.Count - 1);
					ProcessWithNoGrouping();
					Log.EndOperation(this);
					return _resultColumn;
				}
				else
				{
					string[] names = new string[_iIndex.ColumnsCount + 1];
					names[0] = _column.FullName;
					Utils.GetColumnNames(_iIndex).CopyTo(names, 1);
					Meta.Add(this);
					long cnt = _iIndex.Count;
					_oids = _iIndex.Oids;
					ColumnImpl groups = _iIndex.Groups;
					// A partial row range is turned into group positions. Range.GetRange receives
					// row positions shifted up by one, for example rows 10..19 become 11..20. A
					// range that covers every index entry keeps all groups.
					if (_range.Length < cnt)
					{
						long startGroup = _range.StartPosition + 1;
						long endGroup = _range.EndPosition + 1;
						_rangeGroups = Range.GetRange(_iIndex.Groups, startGroup, endGroup);
					}
					else
					{
						_rangeGroups = new Range(0, groups.Count - 1);
					}
					// The result holds one item per group in the range, so its byte size is
					// ItemSize times the group count. Example: 8-byte items over 25 groups need
					// 200 bytes.
					_resultColumn.Resize(_resultColumn.ItemSize * _rangeGroups.Length);
					_column.BeginRead();
					groups.BeginRead();
					_resultColumn.BeginWrite();
					_oids.BeginRead();
					// The filter column is read only when a filter remains after the checks above.
					// Its EndRead call below is guarded by the same condition.
					if (_filterOids != null)
					{
						_filterOids.BeginRead();
					}
					// Groups holds boundary values, so when the range starts after the first
					// group, the boundary just before it becomes the base for the rows that
					// follow. At group 0 the base is 0.
					_prevGroupValue = (_rangeGroups.StartPosition == 0 ? 0 : groups.Read(_rangeGroups.StartPosition - 1, out _prevGroupValue));
					// The start base carries over only when the range covers as many rows as the
					// whole column but does not begin at row 0. In every other case sums start
					// from zero.
					_startGroupValue = (_column.Count == _range.Length && _range.StartPosition > 0 ? _prevGroupValue : 0);
					// When this call returns, every BeginRead and BeginWrite above is matched by
					// an end call. An exception skips those end calls, but UnlockColumns still
					// runs.
					process(groups);
					if (_filterOids != null)
					{
						_filterOids.EndRead();
					}
					_column.EndRead();
					groups.EndRead();
					_resultColumn.EndWrite();
					_oids.EndRead();
					Log.EndOperation(this);
					return _resultColumn;
				}
			}
			finally
			{
				UnlockColumns();
			}
		}
#endif

		/// <summary>
		/// Advances from _curGroupIndex while each buffered group boundary stays within
		/// MAX_GROUPS_COUNT of _prevGroupValue, then steps back one, so the result is the last
		/// buffered group that still fits. If even the first one does not fit, the result is
		/// _curGroupIndex - 1. Example: _prevGroupValue 100, MAX_GROUPS_COUNT 1000, boundaries 500,
		/// 1100, 1200 give index 1, the slot holding 1100.
		/// </summary>
#if REPEATED_MEMBER
		private int findGroupNum(int count)
		{
			int left = _curGroupIndex;
			while (left < count && _groupBuf[left] - _prevGroupValue <= MAX_GROUPS_COUNT)
			{
				++left;
			}
			--left;
			return left;
		}
#endif



		/// <summary>
		/// The first name is always the source column. The rest are the group-by names or the
		/// index's columns, and when both exist the index names are written over the group-by
		/// names.
		/// </summary>
#if REPEATED_MEMBER
		public override string[] GetColumns()
		{
			int groupsCount = 1;
			if (_groupByNames != null)
			{
				groupsCount = _groupByNames.Length + 1;
			}
			if (_iIndex != null)
			{
				groupsCount = _iIndex.ColumnsCount + 1;
			}
			string[] names = new string[groupsCount];
			names[0] = _column.FullName;
			if (groupsCount > 1)
			{
				if (_groupByNames != null)
				{
					_groupByNames.CopyTo(names, 1);
				}
				// A BaseIndex contributes only its own name, in position 1.
				if (_iIndex is BaseIndex)
				{
					names[1] = _iIndex.Name;
				}
				else if (_iIndex is BaseIndex2)
				{
					Utils.GetColumnNames((_iIndex as BaseIndex2).Values).CopyTo(names, 1);
				}
			}
			return names;
		}
#endif

#if REPEATED_MEMBER
		public override string GetSource()
		{
			return _column != null ? _column.Info.Source : "";
		}
#endif

		/// <summary>
		/// Rebuilds the operation from stored metadata. The first stored column is the source, and
		/// the stored full name becomes the result column name.
		/// </summary>
#if REPEATED_MEMBER
		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			Type[] types = new Type[3];
			object[] parameters = new object[types.Length];
			// With only the source column stored, the operation has no grouping.
			if (info.OperationColumns.Length == 1)
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(ColumnImpl);
				types[2] = typeof(string);
				parameters[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				parameters[1] = null;
				parameters[2] = info.FullName;
			}
			else if (info.OperationColumns.Length == 2)
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(ColumnImpl);
				types[2] = typeof(string);
				parameters[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				parameters[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
				parameters[2] = info.FullName;
			}
			else
			{
				types[0] = typeof(ColumnImpl);
				types[1] = typeof(MultiColumn);
				types[2] = typeof(string);
				parameters[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
				ColumnImpl[] columns = new ColumnImpl[info.OperationColumns.Length - 1];
				for(int i = 1; i < info.OperationColumns.Length; ++i)
				{
					columns[i - 1] = info.Meta.FindByFullname(info.OperationColumns[i]);
				}
				parameters[1] = new MultiColumn(columns);
				parameters[2] = info.FullName;
			}
			return Utils.GetOperation(info, types, parameters);
		}
#endif

		/// <summary>
		/// These are the columns held for the whole operation: source, result, optional filter,
		/// index oids and groups, and the index value columns.
		/// </summary>
#if REPEATED_MEMBER
		protected override ColumnImpl[] GetColumnsForLock()
		{
			List<ColumnImpl> colList = new List<ColumnImpl>();
			colList.Add(_column);
			colList.Add(_resultColumn);
			if (_filterOids != null)
			{
				colList.Add(_filterOids);
			}
			if(_iIndex != null)
			{
				colList.Add(_iIndex.Oids);
				if(_iIndex.Groups != null)
				{
					colList.Add(_iIndex.Groups);
				}
				if(_iIndex is BaseIndex)
				{
					colList.Add((_iIndex as BaseIndex).Values);
				}	
				else
				{
					colList.AddRange((_iIndex as BaseIndex2).Values.Columns);
				}			
			}
			return colList.ToArray();
		}
#endif


		/// <summary>
		/// Chooses the typed worker based on the source and result element types, with a separate
		/// input and output buffer of MAX_GROUPS_COUNT items. A type pair not listed here does
		/// nothing.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl groups)
		{
			// Without a groups column nothing is computed, and the result keeps the size it was
			// given.
			if(groups == null)
			{
				return;
			}
			if(_column.Type == typeof(long) && _resultColumn.Type == typeof(long))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}
			else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (long) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Int64[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (int) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Int32[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (short) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Int16[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (long))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (int))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (short))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (char))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (double))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (float))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (sbyte) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new SByte[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (byte) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Byte[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (char) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Char[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (double) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Double[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (float) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Single[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (long))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Int64[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (int))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Int32[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (short))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Int16[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (sbyte))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new SByte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (byte))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Byte[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (char))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Char[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (double))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Double[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (float))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Single[MAX_GROUPS_COUNT]);
			}else if(_column.Type == typeof (decimal) && _resultColumn.Type == typeof (decimal))
			{
				process(groups, new Decimal[MAX_GROUPS_COUNT], new Decimal[MAX_GROUPS_COUNT]);
			}
		}
#endif
	}
}
