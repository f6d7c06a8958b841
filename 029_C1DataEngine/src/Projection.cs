using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	/// <summary>
	/// Builds a column holding a source column's values reordered into an index's row order. The
	/// result is registered in Meta under "Projection" with the column and index names, so a later
	/// instance with the same pair reuses it instead of recomputing.
	/// </summary>
	internal partial class Projection : UnaryOperation
	{
		public Projection(BaseIndex index, ColumnImpl column, string name = null, bool tempProjection = false)
			: base(null)
		{
			_name = "Projection";
			_iIndex = index;
			var nameCol = new ColumnId(name);
			var table = string.IsNullOrEmpty(nameCol.Table) ? column.Table : nameCol.Table;
			_columns = new ColumnImpl[1];
			_columns[0] = column;
			var pars = new[] { column.FullName, index.Values.FullName };
			// Look up a stored result first; only when none exists is a new result column created
			// and registered.
			_resultColumn = column.Meta.Find("Projection", pars, false);
			if (_resultColumn == null)
			{
				// When the index is over this very column, its Values already hold the values in
				// index order, so they serve as the result directly.
				if (index.Name == column.FullName)
					_resultColumn = index.Values;
				else
				{
					// Capacity is sized as index.Count times the item size, so the result can hold
					// one value per index row, e.g. 1000 rows of 8-byte items reserve 8000 bytes.
					_resultColumn = ColumnImpl.Get(column.Meta, name != null ? nameCol.Name : null, column.DisplayType,
						table, index.Count*column.ItemSize, column.Source);
					_resultColumn.AllowNull = column.AllowNull;
					_resultColumn.NullValue = column.NullValue;
				}
				// A nullable OIDs column can place null rows in the result, so the result must
				// accept nulls even when the source does not. It then takes the type's default
				// null value.
				if (_iIndex.Oids.AllowNull && !_resultColumn.AllowNull)
				{
					_resultColumn.AllowNull = true;
					_resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
				}
				// Temporary projections are left out of Meta, so they are neither found nor reused
				// by later lookups.
				if (!tempProjection)
					column.Meta.Add(_resultColumn, "Projection", pars, null, column.Info.Source);
			}
		}
		
		/// <summary>
		/// Same as the single-column constructor, but for a multi-column index. The lookup key is
		/// the column name followed by every index column name, and Values is never used as the
		/// result here.
		/// </summary>
		public Projection(BaseIndex2 index, ColumnImpl column, string name = null, bool tempProjection = false)
			: base(null)
		{
			_name = "Projection";
			_iIndex = index;
			var nameCol = new ColumnId(name);
			var table = string.IsNullOrEmpty(nameCol.Table) ? column.Table : nameCol.Table;
			_columns = new[] { column };
			// Slot 0 holds the projected column and slots 1..n hold the index column names.
			// Deserialize relies on this layout.
			var pars = new string[index.Values.Columns.Length + 1];
			pars[0] = column.FullName;
			Utils.GetColumnNames(index.Values).CopyTo(pars, 1);
			_resultColumn = column.Meta.Find("Projection", pars, false);
			if (_resultColumn == null)
			{
				_resultColumn = ColumnImpl.Get(column.Meta, name != null ? nameCol.Name : null, column.DisplayType,
					table, index.Count * column.ItemSize, column.Source);
				_resultColumn.AllowNull = column.AllowNull;
				_resultColumn.NullValue = column.NullValue;
				if (_iIndex.Oids.AllowNull && !_resultColumn.AllowNull)
				{
					_resultColumn.AllowNull = true;
					_resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
				}
				if (!tempProjection)
					column.Meta.Add(_resultColumn, "Projection", pars, null, column.Info.Source);
			}
		}

		#region Public Methods

#if REPEATED_MEMBER
		public override Type GetResultDisplayType()
		{
			lock (this)
				return _columns[0] != null ? _columns[0].DisplayType : typeof(long);
		}
#endif

#if REPEATED_MEMBER
		public ColumnImpl Column
		{
			get { return _resultColumn; } 
		}
#endif
		#endregion

		#region Private Methods

		/// <summary>
		/// Appends the rows added to the index since the last run instead of recomputing
		/// everything. A positive count limits how many new rows are taken; 0 takes all of them.
		/// </summary>
#if REPEATED_MEMBER
		public void updateProjection(long count = 0)
		{
			lock (this)
			{
				// An index over the column itself already is the projection, so there is nothing
				// to append.
				if (_iIndex.Name == _columns[0].FullName)
				{
					return;
				}
	
				var curCount = _iIndex.Count;
				// The new rows are the difference between the index size and what the result
				// already holds. With 1200 index rows and 1000 projected, this is 200.
				var newItemsCount = curCount - _resultColumn.Count;
				if (count > 0)
				{
					newItemsCount = Math.Min(count, curCount - _resultColumn.Count);
				}
	
				// Grow storage before the merge, because mergeProjection writes through raw
				// pointers up to the new end.
				_resultColumn.Resize(_resultColumn.ItemSize * (_resultColumn.Count + newItemsCount));
				// Bulk is important when dealing with lookup datasources which can be big.
				var bulk = Math.Min(newItemsCount, 10000000);
					// do not read bulk more than remaining file size
				updateProjection(_columns[0], newItemsCount, bulk);
			}
		}
#endif

		#endregion

		/// <summary>
		/// Produces or refreshes the projected column and returns it. Both arguments must be null,
		/// because projection always covers the whole index.
		/// </summary>
#if REPEATED_MEMBER
		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			lock (this)
			{
				if (range != null)
					throw new ArgumentException("Argument 'range' must be null");
				if (filterOids != null)
					throw new ArgumentException("Argument 'filterOids' must be null");
				Log.StartOperation(this);
				// Checked before the OIDs are built, because in this case the result is Values
				// itself.
				if (_iIndex.Name == _columns[0].FullName)
				{
					// projection over OIDs --> the column itself returned
					Log.EndOperation(this);
					return _resultColumn;
				}
	
				// The index computes its OIDs lazily, so it must run before they are read.
				if (_iIndex != null && _iIndex.Oids == null)
					_iIndex.Exec();
				var oids = _iIndex.Oids;
	
				try
				{
					LockColumns();
					var count = oids.Count;
					var source = _iIndex is BaseIndex
						? (_iIndex as BaseIndex).Values.Size
						: (_iIndex as BaseIndex2).Values.Size;
					// A result already as long as the OIDs is treated as complete and returned
					// unchanged.
					if (_resultColumn.Count == count)
					{
						// nothing to do -> data already sorted
						Log.EndOperation(this);
						return _resultColumn;
					}
	
					// A gap of more than 10,000,000 rows is rebuilt from scratch instead of being
					// merged. Count is reset to 0 so the full path below runs.
					if (count - _resultColumn.Count > 10000000)
					{
						_resultColumn.Count = 0;
						_resultColumn.Resize(_columns[0].Size);
					}
	
					// A partly filled result is extended with updateProjection and not rewritten.
					// This path returns before the BeginRead/BeginWrite calls below, since the
					// merge brackets its own reads and writes.
					if (_resultColumn.Count > 0)
					{
						// fix TFS #62854. Projection appends data to existing.
						Log.WriteLine("Updating...");
						updateProjection();
						Log.EndOperation(this);
						return _resultColumn;
					}
	
					// Reads and writes are bracketed around process. An exception skips the End
					// calls, but UnlockColumns in finally still runs.
					oids.BeginRead();
					_columns[0].BeginRead();
					_resultColumn.BeginWrite();
					var naive = false;
					// The whole source column is loaded into a managed array only when the index
					// values take at most 1,000,000,000 of Size. Otherwise values are fetched one
					// at a time.
					var isRAM = source <= 1000000000;
					process(_columns[0], naive, isRAM);
					_resultColumn.EndWrite();
					oids.EndRead();
					_columns[0].EndRead();
					Log.EndOperation(this);
				}
				finally
				{
					UnlockColumns();
				}
				return _resultColumn;
			}
		}
#endif

		/// <summary>
		/// Fills order with 0..count-1, then sorts ids ascending while moving order along with
		/// them. Afterwards order[i] gives the original slot of the i-th smallest id; for example,
		/// ids {7,2,5} become {2,5,7} and order becomes {1,2,0}.
		/// </summary>
#if REPEATED_MEMBER
		private static void GetOrder(long[] ids, long[] order, int count)
		{
			for (var i = 0; i < count; ++i)
				order[i] = i;
			Array.Sort(ids, order);
		}
#endif

		/// <summary>
		/// Rebuilds a projection from stored metadata. Two operation columns mean a single-column
		/// index, which is found through the OIDs column's Index. More mean a multi-column index,
		/// which is rebuilt from the index's source columns listed after slot 0.
		/// </summary>
#if REPEATED_MEMBER
		public static Projection Deserialize(Metadata.ColumnInfo info)
		{
			Projection res = null;
			if (info.OperationColumns.Length == 2)
			{
				var column = info.Meta.FindByFullname(info.OperationColumns[0]);
				var indexInfo = info.Meta.GetColumnInfo(info.OperationColumns[1]);
				var oidsCol = info.Meta.FindByFullname(indexInfo.OperationColumns[0]);
				res = new Projection(oidsCol.Index, column, info.FullName);
			}
			else
			{
				var column = info.Meta.FindByFullname(info.OperationColumns[0]);
				var indexInfo = info.Meta.GetColumnInfo(info.OperationColumns[1]);
				var columns = new ColumnImpl[indexInfo.OperationColumns.Length - 1];
				for (var i = 1; i < indexInfo.OperationColumns.Length; i++)
					columns[i - 1] = info.Meta.FindByFullname(indexInfo.OperationColumns[i]);
				var sources = new MultiColumn(columns);
				res = new Projection(sources.Index, column, info.FullName);
			}

			return res;
		}
#endif

		/// <summary>
		/// Override method to return columns required to lock. Only columns mentioned
		/// neither in _usedColumns nor in _lockExceptions will be locked. In some cases
		/// this requires adding columns to _lockExceptions in a constructor.
		/// </summary>
		/// <returns>Columns required to lock.</returns>
#if REPEATED_MEMBER
		protected override ColumnImpl[] GetColumnsForLock()
		{
			var list = new List<ColumnImpl>();
			list.Add(_iIndex.Oids);
			if (_iIndex is BaseIndex)
				list.Add(((BaseIndex) _iIndex).Values);
			else
			if (_iIndex is BaseIndex2)
				list.AddRange(((BaseIndex2)_iIndex).Values.Columns);
			list.Add(_columns[0]);
			list.Add(_resultColumn);

			return list.ToArray();
		}
#endif

		/// <summary>
		/// Dispatches on the element type with a 100,000-item buffer. Column types other than those
		/// listed are silently left unprojected.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, bool naive, bool isRAM)
		{
			if (col == null)
				return;
			if (col.Type == typeof(long))
				process(col, new long[100000], naive, isRAM);
			else if (col.Type == typeof(int))
				process(col, new int[100000], naive, isRAM);
			else if (col.Type == typeof(short))
				process(col, new short[100000], naive, isRAM);
			else if (col.Type == typeof(sbyte))
				process(col, new sbyte[100000], naive, isRAM);
			else if (col.Type == typeof(byte))
				process(col, new byte[100000], naive, isRAM);
			else if (col.Type == typeof(char))
				process(col, new char[100000], naive, isRAM);
			else if (col.Type == typeof(double))
				process(col, new double[100000], naive, isRAM);
			else if (col.Type == typeof(float))
				process(col, new float[100000], naive, isRAM);
			else if (col.Type == typeof(decimal))
				process(col, new decimal[100000], naive, isRAM);
		}
#endif

		/// <summary>
		/// Dispatches on the element type for an incremental update. Every branch is tested even
		/// after one has matched, which is harmless because the types are mutually exclusive.
		/// </summary>
#if REPEATED_MEMBER
		private void updateProjection(ColumnImpl column, long newItemsCount, long bulk)
		{
			if (column.Type == typeof(long))
			{
				updateProjection(column, newItemsCount, bulk, new long[bulk]);
			}
			if (column.Type == typeof(int))
			{
				updateProjection(column, newItemsCount, bulk, new int[bulk]);
			}
			if (column.Type == typeof(short))
			{
				updateProjection(column, newItemsCount, bulk, new short[bulk]);
			}
			if (column.Type == typeof(sbyte))
			{
				updateProjection(column, newItemsCount, bulk, new sbyte[bulk]);
			}
			if (column.Type == typeof(byte))
			{
				updateProjection(column, newItemsCount, bulk, new byte[bulk]);
			}
			if (column.Type == typeof(char))
			{
				updateProjection(column, newItemsCount, bulk, new char[bulk]);
			}
			if (column.Type == typeof(double))
			{
				updateProjection(column, newItemsCount, bulk, new double[bulk]);
			}
			if (column.Type == typeof(float))
			{
				updateProjection(column, newItemsCount, bulk, new float[bulk]);
			}
			if (column.Type == typeof(decimal))
			{
				updateProjection(column, newItemsCount, bulk, new decimal[bulk]);
			}
		}
#endif

		#region Projection

		/// <summary>
		/// Sorts the new row ids by the index key values, so they follow the key order.
		/// Single-column indexes sort by the raw key values read from offset; Index2 sorts by all
		/// key columns, using string comparers for string-backed columns.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void sortIDsBySourceColumn(long[] newItemsIds, long offset)
		{
			if (_iIndex is BaseIndex)
			{
				var sourceColumn = Meta.FindByFullname(_iIndex.Name);

				if (sourceColumn.Type == typeof (long))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new long[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (int))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new int[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (short))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new short[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (sbyte))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new sbyte[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (byte))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new byte[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (char))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new char[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (double))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new double[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (float))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new float[newItemsIds.Length], offset);
				}
				if (sourceColumn.Type == typeof (decimal))
				{
					sortIDsBySourceColumn(sourceColumn, newItemsIds, new decimal[newItemsIds.Length], offset);
				}
			}
			else if (_iIndex is Index2)
			{
				var table = ((Index2) _iIndex).Column;
				table.BeginRead();
				var idcts = new StringIndexComparer[table.Columns.Length];
				var sources = new StringColumn[table.Columns.Length];
				for (var curSortCol = 0; curSortCol < idcts.Length; curSortCol++)
				{
					// Only string-sourced columns get a comparer and a read bracket; other columns
					// are compared by their raw typed data.
					sources[curSortCol] = table.Columns[curSortCol].Source as StringColumn;
					if (sources[curSortCol] != null)
					{
						sources[curSortCol].BeginRead();
						idcts[curSortCol] = new StringIndexComparer(sources[curSortCol], table.Columns[curSortCol].AllowNull,
							table.Columns[curSortCol].NullValue.longValue);
					}
				}
				// The ids are pinned so that Utils.sort can permute them in place through a raw
				// pointer. The sort bounds are inclusive, so the upper bound is Length - 1.
				fixed (long* newItemsIdsPtr = newItemsIds)
				{
					var dataToSort = new byte*[table.Columns.Length];
					var types = new Type[table.Columns.Length];
					for (var i = 0; i < dataToSort.Length; ++i)
					{
						dataToSort[i] = table.Columns[i].PtrRead;
						types[i] = table.Columns[i].Type;
					}
					Utils.sort(dataToSort, newItemsIdsPtr, 0, newItemsIds.Length - 1, types, idcts);
				}
				table.EndRead();
				for (var curSortCol = 0; curSortCol < sources.Length; curSortCol++)
				{
					if (sources[curSortCol] != null)
						sources[curSortCol].EndRead();
				}
			}
		}
#endif

		#endregion

		#region Long

		/// <summary>
		/// Full projection: reads OIDs in chunks of 100,000 and writes source[oid] to the same
		/// position in the result. An OID equal to the OIDs column's null value produces the
		/// result's null value instead.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, long[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			long[] srcValues = null;

			if (isRAM)
			{
				srcValues = new long[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.longValue : 0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				// The last chunk can be shorter. ids and order are resized to match it, because
				// GetOrder sorts whole arrays.
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							// A null OID must be tested before indexing, because the null marker
							// is not a valid row number.
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					// Reads the requested rows in ascending id order so access to the source
					// column stays sequential, then puts each value back in its original slot
					// through order.
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

		/// <summary>
		/// Sorts the new ids by the key values read from offset onward. newItems must be exactly as
		/// long as newItemsIds, because both arrays are sorted together.
		/// </summary>
#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, long[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

		/// <summary>
		/// Appends newItemsCount rows in batches of at most bulk items. Each batch starts at the
		/// result's current Count, and mergeProjection moves Count up to the OIDs count.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, long[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				// The last batch is smaller, so the arrays are shrunk to match, since the id sort
				// covers whole arrays.
				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new long[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (long*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Merges old and new rows in place, working backward from the end. OIDs below the old
		/// count take the next existing value from the back of the old data; higher OIDs take the
		/// source value for that row. Walking backward means no existing value is overwritten
		/// before it has been moved. The loop stops once the write pointer meets the read pointer,
		/// because the remaining prefix is already in place. For example, with 3 old rows and 2 new
		/// ones, writing starts at slot 4 and reading starts at slot 2.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, long* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			// Points at the last existing value and can sit one before the start when Count is 0.
			// It is only compared against, never dereferenced, in that case.
			long* projectionValue = (long*) projection.PtrRead + projectionCount - 1;
			long* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*) oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*) oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			// Once the merge is done the result covers every OID, so Count is set to the OIDs
			// count.
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

		/// <summary>
		/// Sorts ids together with their slots, then reads each value and stores it in its original
		/// slot. When the method returns, ids is left in sorted order and no longer matches the
		/// chunk.
		/// </summary>
#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, long[] values, long[] order, int count,
			bool allowNull, long nullValue, long nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					// The out argument and the assignment both target the same element, so the
					// value read ends up in the original slot.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

		/// <summary>
		/// Reads each row directly by id in the order given, with no sorting, so access to the
		/// source can be random.
		/// </summary>
#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, long[] values, int count, bool allowNull,
			long nullValue, long nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion
		#region Int

		/// <summary>
		/// Same as the long version, but for int values. The null marker for OIDs is still a long,
		/// while the result's null value is an int.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, int[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			int[] srcValues = null;

			if (isRAM)
			{
				srcValues = new int[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.intValue : 0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, int[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

		/// <summary>
		/// Same as the long version, but for int values. It merges through an int pointer into the
		/// source column.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, int[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new int[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (int*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for int values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, int* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			int* projectionValue = (int*)projection.PtrRead + projectionCount - 1;
			int* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, int[] values, long[] order, int count,
			bool allowNull, long nullValue, int nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, int[] values, int count, bool allowNull,
			long nullValue, int nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion
		#region Short

		/// <summary>
		/// Same as the long version, but for short values, with a short null value in the result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, short[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			short[] srcValues = null;

			if (isRAM)
			{
				srcValues = new short[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.shortValue : (short) 0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, short[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

		/// <summary>
		/// Same as the long version, but for short values.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, short[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new short[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (short*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for short values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, short* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			short* projectionValue = (short*)projection.PtrRead + projectionCount - 1;
			short* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, short[] values, long[] order, int count,
			bool allowNull, long nullValue, short nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, short[] values, int count, bool allowNull,
			long nullValue, short nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion
		#region SByte

		/// <summary>
		/// Same as the long version, but for sbyte values, with an sbyte null value in the result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, sbyte[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			sbyte[] srcValues = null;

			if (isRAM)
			{
				srcValues = new sbyte[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.sbyteValue : (sbyte)0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, sbyte[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, sbyte[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new sbyte[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (sbyte*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for sbyte values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, sbyte* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			sbyte* projectionValue = (sbyte*)projection.PtrRead + projectionCount - 1;
			sbyte* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, long[] order, int count,
			bool allowNull, long nullValue, sbyte nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, int count, bool allowNull,
			long nullValue, sbyte nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion // SByte
		#region Byte

		/// <summary>
		/// Same as the long version, but for byte values, with a byte null value in the result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, byte[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			byte[] srcValues = null;

			if (isRAM)
			{
				srcValues = new byte[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.byteValue : (byte)0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, byte[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, byte[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new byte[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (byte*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for byte values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, byte* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			byte* projectionValue = (byte*)projection.PtrRead + projectionCount - 1;
			byte* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, byte[] values, long[] order, int count,
			bool allowNull, long nullValue, byte nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, byte[] values, int count, bool allowNull,
			long nullValue, byte nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion // Byte
		#region Char

		/// <summary>
		/// Same as the long version, but for char values, with a char null value in the result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, char[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			char[] srcValues = null;

			if (isRAM)
			{
				srcValues = new char[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.charValue : (char)0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, char[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, char[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new char[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (char*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for char values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, char* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			char* projectionValue = (char*)projection.PtrRead + projectionCount - 1;
			char* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, char[] values, long[] order, int count,
			bool allowNull, long nullValue, char nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, char[] values, int count, bool allowNull,
			long nullValue, char nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion // Char
		#region Double

		/// <summary>
		/// Same as the long version, but for double values. The null OID maps to the result's
		/// double null value.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, double[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			double[] srcValues = null;

			if (isRAM)
			{
				srcValues = new double[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.doubleValue : 0d;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, double[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			// The new ids are sorted by the double keys using the default ordering of Array.Sort.
			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, double[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new double[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (double*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for double values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, double* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			double* projectionValue = (double*)projection.PtrRead + projectionCount - 1;
			double* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, double[] values, long[] order, int count,
			bool allowNull, long nullValue, double nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, double[] values, int count, bool allowNull,
			long nullValue, double nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion // Double
		#region Float

		/// <summary>
		/// Same as the long version, but for float values, with a float null value in the result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, float[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			float[] srcValues = null;

			if (isRAM)
			{
				srcValues = new float[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.floatValue : 0f;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, float[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, float[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new float[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (float*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for float values. The same rules apply as in the long version.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, float* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			float* projectionValue = (float*)projection.PtrRead + projectionCount - 1;
			float* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, float[] values, long[] order, int count,
			bool allowNull, long nullValue, float nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, float[] values, int count, bool allowNull,
			long nullValue, float nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif
		#endregion // Float
		#region Decimal

		/// <summary>
		/// Same as the long version, but for decimal values, with a decimal null value in the
		/// result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(ColumnImpl col, decimal[] values, bool naive, bool isRAM)
		{
			var ids = new long[100000];
			long[] order = null;

			if (!naive)
				order = new long[100000];
			decimal[] srcValues = null;

			if (isRAM)
			{
				srcValues = new decimal[col.Count];
				col.ReadArray(0, srcValues, srcValues.Length);
			}

			long curItem = 0;
			var index = _iIndex.Oids;
			var allowNull = index.AllowNull;
			var nullValue = allowNull ? index.NullValue.longValue : 0;
			var nullValueRes = allowNull ? _resultColumn.NullValue.decimalValue : 0;

			while (curItem < index.Count)
			{
				var countToRead = (int) Math.Min(100000, index.Count - curItem);
				if (!naive && countToRead < ids.Length)
				{
					ids = new long[countToRead];
					order = new long[countToRead];
				}

				index.ReadArray(curItem, ids, countToRead);

				if (isRAM)
				{
					if (allowNull)
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = ids[i] == nullValue ? nullValueRes : srcValues[ids[i]];
						}
					}
					else
					{
						for (var i = 0; i < countToRead; i++)
						{
							values[i] = srcValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, countToRead, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, countToRead, allowNull, nullValue, nullValueRes);
				}

				_resultColumn.WriteArray(curItem, values, countToRead);
				curItem += countToRead;
			}
		}
#endif

#if REPEATED_MEMBER
		private void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, decimal[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}
#endif

#if REPEATED_MEMBER
		private unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, decimal[] newValues)
		{
			// read column by bulk items
			var newItemsIds = new long[bulk];

			var itemOffset = 0L;

			while (itemOffset < newItemsCount)
			{
				var curBulk = Math.Min(newItemsCount - itemOffset, bulk);

				if (curBulk != bulk)
				{
					newItemsIds = new long[curBulk];
					newValues = new decimal[curBulk];
				}

				// add new values
				var projectionCount = _resultColumn.Count;
				for (var curNewItem = 0; curNewItem < curBulk; curNewItem++)
				{
					newItemsIds[curNewItem] = projectionCount + curNewItem;
				}
				sortIDsBySourceColumn(newItemsIds, projectionCount);
				column.BeginRead();
				// append new values at the end of projection column
				mergeProjection(_resultColumn, newItemsIds, (decimal*)column.PtrRead, curBulk);
				column.EndRead();
				itemOffset += curBulk;
			}
		}
#endif

		/// <summary>
		/// Backward in-place merge for decimal values. Each item is 16 bytes, so the pointer steps
		/// in 16-byte units.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, decimal* newValues,
			long newItemsCount)
		{
			var oidsColumn = _iIndex.Oids;
			oidsColumn.BeginRead();
			projection.BeginWrite();

			var lastIdx = projection.Count;
			var projectionCount = lastIdx;
			decimal* projectionValue = (decimal*)projection.PtrRead + projectionCount - 1;
			decimal* projectionEnd = projectionValue + newItemsCount;
			long* curOidPtr = (long*)oidsColumn.PtrRead + oidsColumn.Count;

			var oidsStart = (long*)oidsColumn.PtrRead;
			while (curOidPtr != oidsStart)
			{
				--curOidPtr;
				var curOid = *curOidPtr;
				if (curOid < projectionCount)
				{
					*projectionEnd-- = *projectionValue--;
					continue;
				}

				*projectionEnd-- = *(newValues + curOid);
				if (projectionEnd == projectionValue)
				{
					break;
				}
			}
			projection.Count = oidsColumn.Count;
			oidsColumn.EndRead();

			projection.EndWrite();
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, decimal[] values, long[] order, int count,
			bool allowNull, long nullValue, decimal nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		private static void NaiveProjectionRead(ColumnImpl col, long[] ids, decimal[] values, int count, bool allowNull,
			long nullValue, decimal nullValueRes)
		{
			if (allowNull)
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}
#endif

		#endregion // Decimal
	}
}
