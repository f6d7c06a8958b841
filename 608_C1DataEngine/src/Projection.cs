/*
 * Builds a result column whose rows hold the values of one source column in the row order given by
 * an index's Oids column, so row i of the result is the source value at position Oids[i]. Init
 * either finds a result column already registered in Meta for the same source and index names, or
 * creates one and registers it. Exec then fills the whole column in chunks of 100000 oids, or
 * hands a smaller gap to updateProjection, which merges the newly added rows into the existing
 * values. Most work is repeated once per element type (long, int, short, sbyte, byte, char,
 * double, float, decimal), chosen from the source column's Type. Public entry points lock on the
 * instance.
 */
using System;
using System.Collections.Generic;
using Metadata;

namespace C1.DataEngine
{
	/// <summary>
	/// Operation that projects a single source column (_iColumns[0]) through an index (_iIndex)
	/// into _iResultColumn; the result can be the index's own value column when the index is built
	/// on that same column.
	/// </summary>
	internal class Projection : ColumnOperation2
	{
		/// <summary>
		/// The base is constructed with no name; every field that matters, including OperationName,
		/// is set afterwards by Init.
		/// </summary>
		public Projection(IIndex index, ColumnImpl column, string name = null, bool tempProjection = false)
			: base(null, "")
		{
			Init(index, column, name, tempProjection);
		}

		/// <summary>
		/// Builds the key under which the projection is registered in Meta: the source column's
		/// full name first, then the name or names of the index's value columns. An index that is
		/// neither BaseIndex nor BaseIndex2 yields null.
		/// </summary>
		string[] GetNames(IIndex index, ColumnImpl column)
		{
			String[] names = null;
			if (index is BaseIndex)
			{
				BaseIndex bi = (BaseIndex)index;
				// Single-column index: two names, such as { source, index values }.
				names = new String[] { column.FullName, bi.Values.FullName };
			}
			else if (index is BaseIndex2)
			{
				BaseIndex2 bi2 = (BaseIndex2)index;
				
				// Multi-column index: one slot for the source column plus one per value column, so
				// three value columns give a four-element array.
				names = new String[bi2.Values.Columns.Length + 1];
				names[0] = column.FullName;
				// Value column names fill the array from position 1, after the source column name.
				Utils.GetColumnNames(bi2.Values).CopyTo(names, 1);
			}

			return names;
		}

		/// <summary>
		/// Sets up the operation and picks the result column, reusing a registered one whenever
		/// Meta already holds a projection under the same names.
		/// </summary>
		void Init(IIndex index, ColumnImpl column, string name, bool tempProjection)
		{
			OperationName = "Projection";
			_iIndex = index;

			// The optional name may carry a table part and a column part; the column part names a
			// new result column and the table part chooses where its file is kept.
			QualifiedName validName = new QualifiedName(name);

			// A table for the file is chosen only for the Results, IndexAndJoin and Index keep
			// modes: the table part of the given name when present, otherwise the source column's
			// table. Every other mode passes null.
			var keepFile = ((column.Meta.KeepFiles == KeepFileType.Results) ||
					(column.Meta.KeepFiles == KeepFileType.IndexAndJoin) ||
					(column.Meta.KeepFiles == KeepFileType.Index)) ? (String.IsNullOrEmpty(validName.TableName) ? column.Table : validName.TableName) : null;

			// The operation has exactly one input column; Exec, GetColumnsForLock and the updates
			// all read it as _iColumns[0].
			_iColumns = new ColumnImpl[1];
			_iColumns[0] = column;

			String[] names = GetNames(index, column);
			// Looks up a result column registered earlier under the "Projection" operation with
			// the same names, so repeated projections share one stored column.
			_iResultColumn = column.Meta.Find("Projection", names, false);
			
			if (_iResultColumn == null)
			{
				// When the index is built over this same column, projecting the column through its
				// own index gives the index's value column, so that column becomes the result and
				// no copy is made.
				if ((index is BaseIndex) && ((index.Name == column.FullName)))
				{
					_iResultColumn = ((BaseIndex)index).Values;
				}
				else
				{
					// A new column of the source's display type, sized in bytes for one item per
					// index row, such as 1000 rows of 8-byte items giving 8000 bytes. Without a
					// name the column part is passed as null.
					_iResultColumn = ColumnImpl.Get(column.Meta,
						   name != null ? validName.ColumnName : null,
						   column.DisplayType, keepFile, index.Count * column.ItemSize, column.Source);
					
					// The result takes the source column's null settings, so a null stored in the
					// source is still read as null once projected.
					_iResultColumn.AllowNull = column.AllowNull;
					_iResultColumn.NullValue = column.NullValue;
				}

				// If the Oids can hold null markers, the result must be able to hold nulls too,
				// because process writes the result's null value wherever an oid equals the Oids
				// null marker.
				if ((_iIndex.Oids.AllowNull == true) && (_iResultColumn.AllowNull == false))
				{
					_iResultColumn.AllowNull = true;
					_iResultColumn.NullValue = Utils.GetDefaultValue(_iResultColumn);
				}

				// Temporary projections are never registered, so a later Init with the same names
				// will not find them.
				if (tempProjection == false)
				{
					column.Meta.Add(_iResultColumn, "Projection", names, null, column.Info.Source);
				}
			}
			else
			{
				// A registered result that is still empty is replaced by the index's value column
				// in the same-column case, as in the not-found branch.
				if ((_iResultColumn.Count == 0) &&
					(index is BaseIndex) &&
					((index.Name == column.FullName)))
				{
					_iResultColumn = ((BaseIndex)index).Values;
				}
			}
		}

		/// <summary>
		/// The result shows values the way the source column does; long is the fallback when there
		/// is no source column.
		/// </summary>
		public override Type GetResultDisplayType()
		{
			lock (this)
			{
				return (_iColumns[0] == null) ? typeof(long) : _iColumns[0].DisplayType;
			}
		}

		/// <summary>
		/// The projected column; after Exec it holds one value per row of the index's Oids.
		/// </summary>
		public ColumnImpl Column
		{
			get
			{
				return _iResultColumn;
			}
		}

		/// <summary>
		/// Extends an existing projection with rows added to the index since it was last filled;
		/// count, when positive, caps how many new rows are taken in this call.
		/// </summary>
		public void updateProjection(long count = 0)
		{
			lock (this)
			{
				// A projection of a column through its own index is the index's value column,
				// which the index keeps up to date itself.
				if (_iIndex.Name == _iColumns[0].FullName)
				{
					return;
				}

				long index_size = _iIndex.Count;
				// New rows are the index rows not yet covered: with 1500 index rows and 1200
				// projected, 300 are new.
				long new_items_count = index_size - _iResultColumn.Count;

				if (count > 0)
				{
					// With count 100 and 300 new rows only 100 are taken now; count 0 or below
					// takes all of them.
					new_items_count = Math.Min(count, index_size - _iResultColumn.Count);
				}


				// The byte capacity is grown first because mergeProjection writes past the old end
				// through raw pointers before Count is raised.
				_iResultColumn.Resize(_iResultColumn.ItemSize * (_iResultColumn.Count + new_items_count));

				// New rows are sorted and merged in chunks of at most ten million.
				long bulk = Math.Min(new_items_count, 10000000L);

				// Dispatches on the source column's element type to the typed update.
				updateProjection(_iColumns[0], new_items_count, bulk);
			}
		}
		/// <summary>
		/// Computes or refreshes the projection and returns the result column. Only whole-column
		/// execution is supported, so both optional arguments must stay null.
		/// </summary>
		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			lock (this)
			{
				// A range of rows cannot be projected on its own.
				if (range != null)
					throw new ArgumentException("Argument 'range' must be null");

				if (filterOids != null)
					throw new ArgumentException("Argument 'filterOids' must be null");

				// The operation is registered with the tracker for progress while it runs, and
				// removed on each normal return path below.
				OperationTracker.AddOp(this);

				// Same-column projection: the result is the index's value column and is already
				// filled.
				if (_iIndex.Name == _iColumns[0].FullName)
				{
					OperationTracker.RemoveOp(this);
					return _iResultColumn;
				}
				else
				{
					if (_iIndex != null)
					{
						// The Oids are needed below; an index that has not been built yet is
						// executed first.
						if (_iIndex.Oids == null)
						{
							_iIndex.Exec();
						}
					}

					try
					{

						// Locks the columns listed by GetColumnsForLock; the finally block
						// releases them on every path, including the early returns.
						LockColumns();

						long index_size = _iIndex.Oids.Count;
						// Size of the index's value column, or of the multi-column value set, used
						// below to choose between the in-memory and the sorted read.
						long indexTableSrcCount = _iIndex is BaseIndex ? (_iIndex as BaseIndex).Values.Size : (_iIndex as BaseIndex2).Values.Size;

						// all elements were calculated earlier
						if (_iResultColumn.Count == index_size)
						{
							OperationTracker.RemoveOp(this);
							return _iResultColumn;
						}
						else if (index_size - _iResultColumn.Count > 10000000L)
						{
							// A gap of more than ten million rows is not merged: the count is
							// reset and capacity set to the source column's size, so the full
							// computation below rebuilds every row. With 5 rows projected and
							// 20,000,010 oids the gap is 20,000,005, so the rebuild is taken.
							_iResultColumn.Count = 0;
							_iResultColumn.Resize(_iColumns[0].Size);
						}

						// need to update projection, because new pairs oid-value were added via appending new rows operation
						if (_iResultColumn.Count > 0)
						{
							// A partial result with a gap of at most ten million rows is completed
							// by merging, without re-reading rows already projected.
							OperationTracker.UpdateMessage("Updating...");
							updateProjection(0);
							OperationTracker.RemoveOp(this);
							return _iResultColumn;
						}


						// From here on the result is empty and is filled from scratch.
						ColumnImpl ids = _iIndex.Oids;

						// set reading to column before for loop to avoid numerous openeings / closings
						// Ids and table column must be read at the same time to validate pointers
						ids.BeginRead();
						// The source column is opened for reading and the result for writing once
						// for the whole pass rather than once per chunk.
						_iColumns[0].BeginRead();
						_iResultColumn.BeginWrite();

						// ids are sorted before the column is read; a source table of up to 1 GB is read into memory at once
						bool naive = false;
						// Only the in-memory path and the sorted path can be reached here, because
						// naive is fixed to false.
						bool isRAM = indexTableSrcCount <= 1000000000;

						// Dispatches on the source column's element type and writes every chunk of
						// the result.
						process(_iColumns[0], naive, isRAM);

						// Reads and writes are closed in the reverse order of opening for the
						// result, then oids, then source.
						_iResultColumn.EndWrite();
						ids.EndRead();
						_iColumns[0].EndRead();

						OperationTracker.RemoveOp(this);
					}
					finally
					{
						// Released even when process throws, so the locked columns never stay held
						// after a failure.
						UnlockColumns();
					}
				}

				return _iResultColumn;
			}
		}

		/// <summary>
		/// Sorts the first count oids ascending and records, for each sorted position, the position
		/// the oid had before sorting. For ids {7, 2, 5} the order starts as {0, 1, 2} and ends as
		/// {1, 2, 0}, with ids {2, 5, 7}. Array.Sort covers the full arrays, so callers pass arrays
		/// whose length equals count.
		/// </summary>
		static void GetOrder(long[] ids, long[] order, int count)
		{
			for (int i = 0; i < count; i++)
			{
				order[i] = i;
			}

			// ids are the keys and order is moved along with them, which keeps each oid paired
			// with its original slot.
			Array.Sort(ids, order);
		}

		/// <summary>
		/// Rebuilds a projection from stored column info. OperationColumns[0] names the source
		/// column and OperationColumns[1] names the column info of the index.
		/// </summary>
		public static Projection Deserialize(ColumnInfo info)
		{
			Projection op = null;

			// Two operation columns mean a single-column index, found through the column named
			// first in the index's own info.
			if (info.OperationColumns.Length == 2)
			{
				ColumnImpl column = info.Meta.FindByFullname(info.OperationColumns[0]);
				ColumnInfo index_info = info.Meta.GetColumnInfo(info.OperationColumns[1]);
				// The index is taken from the column that the index info names first.
				IIndex index = info.Meta.FindByFullname(index_info.OperationColumns[0]).Index;

				op = new Projection(index, column, info.FullName);
			}
			else
			{
				ColumnImpl column = info.Meta.FindByFullname(info.OperationColumns[0]);
				ColumnInfo index_info = info.Meta.GetColumnInfo(info.OperationColumns[1]);

				// Otherwise the index info lists the index's value columns after its first entry,
				// so an info with four entries yields three columns.
				ColumnImpl[] columns = new ColumnImpl[index_info.OperationColumns.Length - 1];
				
				for (int i = 1; i < index_info.OperationColumns.Length; i++)
				{
					columns[i - 1] = info.Meta.FindByFullname(index_info.OperationColumns[i]);
				}

				// A MultiColumn over those columns supplies the index to project through.
				MultiColumn multi_column = new MultiColumn(columns);
				IIndex index = multi_column.Index;

				// The stored full name is passed again so Init finds the same registered result
				// column.
				op = new Projection(index, column, info.FullName, false);
			}

			return op;
		}


		/// <summary>
		/// Columns that Exec locks while it runs: the Oids, the index's value column or columns,
		/// the source column and the result, in that order.
		/// </summary>
		protected override ColumnImpl[] GetColumnsForLock()
		{
			List<ColumnImpl> cols = new List<ColumnImpl>();

			cols.Add(_iIndex.Oids);

			if (_iIndex is BaseIndex)
			{
				cols.Add(((BaseIndex)_iIndex).Values);
			}
			else if (_iIndex is BaseIndex2)
			{
				cols.AddRange(((BaseIndex2)_iIndex).Values.Columns);
			}

			cols.Add(_iColumns[0]);
			cols.Add(_iResultColumn);

			return cols.ToArray();
		}

		#region process

		/// <summary>
		/// Allocates a value buffer of 100000 items of the source's element type and runs the typed
		/// fill. A null column, or a type not listed here, leaves the result unwritten.
		/// </summary>
		void process(ColumnImpl col, bool naive, bool isRAM)
		{
			if (col == null)
				return;

			if (col.Type == typeof(long))
			{
				// The buffer size matches the 100000-oid chunk used by the typed process methods.
				long[] values = new long[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(int))
			{
				int[] values = new int[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(short))
			{
				short[] values = new short[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(sbyte))
			{
				sbyte[] values = new sbyte[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(byte))
			{
				byte[] values = new byte[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(char))
			{
				char[] values = new char[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(double))
			{
				double[] values = new double[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(float))
			{
				float[] values = new float[100000];

				process(col, values, naive, isRAM);
			}
			else if (col.Type == typeof(decimal))
			{
				decimal[] values = new decimal[100000];

				process(col, values, naive, isRAM);
			}
		}

		#endregion

		/// <summary>
		/// Dispatches the incremental update on the element type; each test is separate, but a
		/// column has one Type, so at most one branch runs. bulk sets the size of the new-value
		/// buffer.
		/// </summary>
		void updateProjection(ColumnImpl column, long newItemsCount, long bulk)
		{
			if (column.Type == typeof(long))
			{
				long[] new_values = new long[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(int))
			{
				int[] new_values = new int[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(short))
			{
				short[] new_values = new short[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(sbyte))
			{
				sbyte[] new_values = new sbyte[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(byte))
			{
				byte[] new_values = new byte[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(char))
			{
				char[] new_values = new char[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(double))
			{
				double[] new_values = new double[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(float))
			{
				float[] new_values = new float[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}

			if (column.Type == typeof(decimal))
			{
				decimal[] new_values = new decimal[bulk];

				updateProjection(column, newItemsCount, bulk, new_values);
			}
		}

		/// <summary>
		/// Reorders the new row ids so they follow the order of the index's key values; ids from
		/// indexes other than BaseIndex and MultiColumnIndex are left ascending.
		/// </summary>
		private unsafe void sortIDsBySourceColumn(long[] newItemsIds, long offset)
		{
			if (this._iIndex is BaseIndex)
			{
				// For a single-column index the keys are read from the column named by the index
				// itself.
				ColumnImpl srcColumn = this.Meta.FindByFullname(this._iIndex.Name);

				// Each branch reads the keys into a buffer of that element type, one per new id.
				if (srcColumn.Type == typeof(long))
				{
					long[] new_items = new long[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(int))
				{
					int[] new_items = new int[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(short))
				{
					short[] new_items = new short[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(sbyte))
				{
					sbyte[] new_items = new sbyte[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(byte))
				{
					byte[] new_items = new byte[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(char))
				{
					char[] new_items = new char[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(double))
				{
					double[] new_items = new double[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(float))
				{
					float[] new_items = new float[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}

				if (srcColumn.Type == typeof(decimal))
				{
					decimal[] new_items = new decimal[newItemsIds.Length];
					sortIDsBySourceColumn(srcColumn, newItemsIds, new_items, offset);
				}
			}
			else if (this._iIndex is MultiColumnIndex)
			{
				// For a multi-column index the ids are sorted by all key columns together.
				MultiColumn multiColumn = ((MultiColumnIndex)this._iIndex).MultiColumn;
				multiColumn.BeginRead();
				// One comparer slot per key column; only columns whose Source is a StringColumn
				// get a comparer, the others keep null.
				TableValueComparer[] compareInfos = new TableValueComparer[multiColumn.Columns.Length];
				StringColumn[] stringColumns = new StringColumn[compareInfos.Length];
				for (int i = 0; i < compareInfos.Length; i++)
				{
					// String sources are opened for reading here and closed after the sort.
					stringColumns[i] = (multiColumn.Columns[i].Source as StringColumn);
					if (stringColumns[i] != null)
					{
						stringColumns[i].BeginRead();
						// The comparer gets the string column together with the key column's null
						// flag and null value as a long.
						compareInfos[i] = new TableValueComparer(stringColumns[i], multiColumn.Columns[i].AllowNull, multiColumn.Columns[i].NullValue.longValue);
					}
				}

				// The id array is pinned so the sort can work on it through a raw pointer.
				fixed (long* pids = newItemsIds)
				{
					byte*[] columnsPtr = new byte*[multiColumn.Columns.Length];
					Type[] columnsType = new Type[multiColumn.Columns.Length];
					for (int j = 0; j < columnsPtr.Length; j++)
					{
						// Raw read pointers and element types of the key columns let the sort
						// compare the keys of any two ids.
						columnsPtr[j] = multiColumn.Columns[j].PtrRead;
						columnsType[j] = multiColumn.Columns[j].Type;
					}
					// Sorts the whole id array, from position 0 to its last position.
					Utils.SortMultiColumn(columnsPtr, pids, 0L, newItemsIds.Length - 1, columnsType, compareInfos);
				}

				// Reads are closed in the opposite order from that in which they were opened.
				multiColumn.EndRead();
				for (int k = 0; k < stringColumns.Length; k++)
				{
					if (stringColumns[k] != null)
					{
						stringColumns[k].EndRead();
					}
				}
			}
		}

		#region process

		/// <summary>
		/// Fills the result with the long values of the source column in Oids order, 100000 oids
		/// per chunk. With Oids {2, 0, 1} and source {10, 20, 30} the result is {30, 10, 20}.
		/// </summary>
		private void process(ColumnImpl col, long[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			// order is only needed by the sorted read, which restores each value to its oid's
			// original slot.
			long[] order = naive ? null : new long[100000];

			// With isRAM the whole source column is held in an array so each oid becomes a direct
			// array index.
			long[] serialValues = isRAM ? new long[col.Count] : null;

			if (isRAM)
			{
				// One bulk read of the entire column replaces one read per oid.
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;

			// The oids come from the index's Oids column, one per result row.
			ColumnImpl srcColumn = _iIndex.Oids;

			bool allowNull = srcColumn.AllowNull;
			// nullValue is the marker stored in the Oids for a row with no source row;
			// nullValueRes is what the result stores for it.
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// Both stay 0 when the Oids allow no nulls, and then they are never compared.
			long nullValueRes = allowNull ? _iResultColumn.NullValue.longValue : 0;

			// Break ends the loop at a chunk boundary, leaving later result rows unwritten.
			while ((offset < srcColumn.Count) && !Break)
			{
				// The last chunk holds what is left: 250000 oids give chunks of 100000, 100000 and
				// 50000.
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// The sorted read sorts whole arrays, so they are shrunk to the final short
				// chunk's length.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				// Oids are read into ids, overwriting the previous chunk.
				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// A null oid produces the result's null value instead of indexing the
							// array with the marker.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							// Without nulls every oid is a valid position in the source column.
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					// Reads each oid from the column in the order the oids appear.
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					// Reads the column in ascending oid order and puts each value back in its
					// oid's slot.
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// The chunk goes to the same offset in the result as the oids it was taken from.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads one long key per new id, starting at row offset, then sorts the ids by those keys.
		/// With offset 100 and keys {9, 3, 5} for ids {100, 101, 102} the ids become {101, 102,
		/// 100}.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, long[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// Merges new rows into a long projection in chunks of bulk rows; each chunk starts where
		/// the previous merge left the result's Count.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, long[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				// The last chunk takes what remains, such as 50 of 250 rows with bulk 100.
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new long[real_bulk];
				}

				// New ids are numbered from the current result length, which mergeProjection
				// raises after each chunk.
				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					// Ids begin ascending and are reordered by key value next.
					new_items_ids[i] = new_items_start_index + i;
				}

				// Sorting the ids by the index's keys before merging matches the order in which
				// the index places them.
				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// Values of new rows are taken straight from the source column's memory, indexed
				// by oid.
				mergeProjection(_iResultColumn, new_items_ids, (long*)column.PtrRead, real_bulk);

				column.EndRead();

				// Moves on to the rows not yet merged.
				offset += real_bulk;
			}
		}

		/// <summary>
		/// Inserts the long values of newly added rows into the projection in place. It walks the
		/// Oids from last to first and fills the result from its new end downward, shifting old
		/// values right past each new row. Old projection {v0, v1, v2} with Oids {0, 3, 1, 2} gives
		/// {v0, s3, v1, v2}, where s3 is the source value at oid 3. Capacity for the new rows must
		/// already be allocated.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, long* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			// Old values occupy positions 0 to old_items_count - 1.
			long old_items_count = projection.Count;

			// Points at the last old value: with 3 old items, 24 bytes past the start and then
			// back one element, which is position 2.
			long* old_tmp_values = (long*)(projection.PtrRead + (old_items_count * sizeof(long))) - 1;
			// The write pointer starts at the last slot of the grown projection, newItemsCount
			// places further on.
			long* tmp_values = old_tmp_values + newItemsCount;
			// Starts one past the last oid; the loop steps back before reading.
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			// Break ends the merge early.
			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// An oid below the old count is a row already projected; its value moves to the
				// write slot.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Once the write pointer reaches the old-value pointer, every new row is
					// placed and the remaining old values are already where they belong.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// The projection now covers the old items plus the merged new items, even when the
			// loop stopped early on the meeting pointers.
			projection.Count = old_items_count + newItemsCount;
			// Count now includes the merged rows, so the next chunk numbers its ids after them.
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// Reads long values for a chunk in ascending oid order and stores each at its oid's
		/// original position in values. With ids {7, 2, 5} the reads go to 2, 5 and 7, and the
		/// values land at positions 1, 2 and 0.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, long[] values, long[] order, int count, bool allowNull, long nullValue, long nullValueRes)
		{
			// After this ids is sorted ascending and order maps each sorted position back to its
			// original slot.
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Read fills the out slot and returns the value, and both go to the same
					// element. The null check uses the sorted oid, which stays paired with its
					// slot.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// Reads long values in the oid order as given, one Read per oid; null oids produce the
		/// result's null value.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, long[] values, int count, bool allowNull, long nullValue, long nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read, since the marker is no position in the column.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// int version of the full fill: the whole source held in memory when isRAM, otherwise one
		/// Read per oid, written in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, int[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One int per source row when the whole column is held in memory.
			int[] serialValues = isRAM ? new int[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The result's null value is taken as an int to match the buffer.
			int nullValueRes = allowNull ? _iResultColumn.NullValue.intValue : 0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Shrinks ids and order to the final short chunk for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oids yield the int null value; every other oid indexes the
							// in-memory source.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads an int key per new id from row offset and reorders the ids by those keys.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, int[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// int version of the chunked merge of new rows; new ids start at the current result Count.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, int[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new int[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				// Ids are put in key order before merging.
				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New values are read as int from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (int*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// int version of the backward in-place merge; capacity for the new items must already be
		/// allocated.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, int* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 4 bytes, back one element.
			int* old_tmp_values = (int*)(projection.PtrRead + (old_items_count * sizeof(int))) - 1;
			int* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Old rows shift toward the end by the number of new rows placed after them.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// int sorted read: values read in ascending oid order, stored at each oid's original slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, int[] values, long[] order, int count, bool allowNull, long nullValue, int nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids keep the int null value; others are read through Read.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// int read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, int[] values, int count, bool allowNull, long nullValue, int nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// short version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, short[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One short per source row when the whole column is held in memory.
			short[] serialValues = isRAM ? new short[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The short null value is used for rows whose oid is the null marker.
			short nullValueRes = allowNull ? _iResultColumn.NullValue.shortValue : (short)0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a short key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, short[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// short version of the chunked merge; each chunk's ids start at the current result Count.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, short[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new short[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New short values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (short*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// short version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, short* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 2 bytes, back one element.
			short* old_tmp_values = (short*)(projection.PtrRead + (old_items_count * sizeof(short))) - 1;
			short* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// short sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, short[] values, long[] order, int count, bool allowNull, long nullValue, short nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the short null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// short read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, short[] values, int count, bool allowNull, long nullValue, short nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// sbyte version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, sbyte[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One sbyte per source row when the whole column is held in memory.
			sbyte[] serialValues = isRAM ? new sbyte[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The sbyte null value is used for null oids.
			sbyte nullValueRes = allowNull ? _iResultColumn.NullValue.sbyteValue : (sbyte)0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads an sbyte key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, sbyte[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// sbyte version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, sbyte[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new sbyte[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New sbyte values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (sbyte*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// sbyte version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, sbyte* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// With one-byte items, the last old value lies old count bytes past the start, minus
			// one.
			sbyte* old_tmp_values = (sbyte*)(projection.PtrRead + (old_items_count * sizeof(sbyte))) - 1;
			sbyte* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// sbyte sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, long[] order, int count, bool allowNull, long nullValue, sbyte nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the sbyte null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// sbyte read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, sbyte[] values, int count, bool allowNull, long nullValue, sbyte nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// byte version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, byte[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One byte per source row when the whole column is held in memory.
			byte[] serialValues = isRAM ? new byte[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The byte null value is used for null oids.
			byte nullValueRes = allowNull ? _iResultColumn.NullValue.byteValue : (byte)0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a byte key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, byte[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// byte version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, byte[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new byte[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// The column's read pointer is already a byte pointer, so it is passed without a
				// cast.
				mergeProjection(_iResultColumn, new_items_ids, column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// byte version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, byte* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// With one-byte items the last old value lies old count bytes past the start, minus
			// one.
			byte* old_tmp_values = (projection.PtrRead + (old_items_count * sizeof(byte))) - 1;
			byte* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// byte sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, byte[] values, long[] order, int count, bool allowNull, long nullValue, byte nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the byte null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// byte read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, byte[] values, int count, bool allowNull, long nullValue, byte nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// char version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, char[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One char per source row when the whole column is held in memory.
			char[] serialValues = isRAM ? new char[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The char null value is used for null oids.
			char nullValueRes = allowNull ? _iResultColumn.NullValue.charValue : (char)0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a char key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, char[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// char version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, char[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new char[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New char values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (char*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// char version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, char* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 2 bytes, back one element.
			char* old_tmp_values = (char*)(projection.PtrRead + (old_items_count * sizeof(char))) - 1;
			char* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = (char)(newValues[*source_id]);

					// New values are fetched by indexing the char pointer with the oid; the loop
					// stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// char sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, char[] values, long[] order, int count, bool allowNull, long nullValue, char nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the char null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// char read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, char[] values, int count, bool allowNull, long nullValue, char nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// double version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, double[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One double per source row when the whole column is held in memory.
			double[] serialValues = isRAM ? new double[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The double null value is used for null oids.
			double nullValueRes = allowNull ? _iResultColumn.NullValue.doubleValue : 0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					// Only the double version checks this: when the in-memory copy is shorter than
					// the oid buffer, it is reallocated to the buffer's length and filled again
					// from position 0.
					if (serialValues.Length < ids.Length)
					{
						serialValues = new double[ids.Length];
						col.ReadArray(0, serialValues, serialValues.Length);
					}

					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a double key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, double[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// double version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, double[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new double[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New double values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (double*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// double version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, double* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 8 bytes, back one element.
			double* old_tmp_values = (double*)(projection.PtrRead + (old_items_count * sizeof(double))) - 1;
			double* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// double sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, double[] values, long[] order, int count, bool allowNull, long nullValue, double nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the double null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// double read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, double[] values, int count, bool allowNull, long nullValue, double nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// float version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, float[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One float per source row when the whole column is held in memory.
			float[] serialValues = isRAM ? new float[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The float null value is used for null oids.
			float nullValueRes = allowNull ? _iResultColumn.NullValue.floatValue : 0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a float key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, float[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// float version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, float[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new float[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New float values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (float*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// float version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, float* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 4 bytes, back one element.
			float* old_tmp_values = (float*)(projection.PtrRead + (old_items_count * sizeof(float))) - 1;
			float* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// float sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, float[] values, long[] order, int count, bool allowNull, long nullValue, float nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the float null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// float read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, float[] values, int count, bool allowNull, long nullValue, float nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		/// <summary>
		/// decimal version of the full fill in 100000-oid chunks.
		/// </summary>
		private void process(ColumnImpl col, decimal[] values, bool naive, bool isRAM)
		{
			long[] ids = new long[100000];
			long[] order = naive ? null : new long[100000];
			// One decimal per source row when the whole column is held in memory.
			decimal[] serialValues = isRAM ? new decimal[col.Count] : null;

			if (isRAM)
			{
				col.ReadArray(0, serialValues, serialValues.Length);
			}

			long offset = 0;
			ColumnImpl srcColumn = _iIndex.Oids;
			bool allowNull = srcColumn.AllowNull;
			long nullValue = allowNull ? srcColumn.NullValue.longValue : 0;
			// The decimal null value is used for null oids.
			decimal nullValueRes = allowNull ? _iResultColumn.NullValue.decimalValue : 0;

			while ((offset < srcColumn.Count) && !Break)
			{
				int bulk = (int)Math.Min(100000L, srcColumn.Count - offset);

				// Arrays match the final chunk length for the sorted read.
				if (!naive && bulk < ids.Length)
				{
					ids = new long[bulk];
					order = new long[bulk];
				}

				srcColumn.ReadArray(offset, ids, bulk);

				if (isRAM)
				{
					if (allowNull)
					{
						for (int i = 0; i < bulk; i++)
						{
							// Null oid gives the null value; others index the in-memory copy.
							values[i] = ids[i] == nullValue ? nullValueRes : serialValues[ids[i]];
						}
					}
					else
					{
						for (int i = 0; i < bulk; i++)
						{
							values[i] = serialValues[ids[i]];
						}
					}
				}
				else if (naive)
				{
					NaiveProjectionRead(col, ids, values, bulk, allowNull, nullValue, nullValueRes);
				}
				else
				{
					NaiveSortedProjectionRead(col, ids, values, order, bulk, allowNull, nullValue, nullValueRes);
				}

				// Writes the chunk at the offset of its oids.
				_iResultColumn.WriteArray(offset, values, bulk);

				offset += bulk;
			}
		}

		/// <summary>
		/// Reads a decimal key per new id from row offset and sorts the ids by them.
		/// </summary>
		void sortIDsBySourceColumn(ColumnImpl srcColumn, long[] newItemsIds, decimal[] newItems, long offset)
		{
			srcColumn.BeginRead();
			srcColumn.ReadArray(offset, newItems, newItems.Length);
			srcColumn.EndRead();

			Array.Sort(newItems, newItemsIds);
		}

		/// <summary>
		/// decimal version of the chunked merge of new rows.
		/// </summary>
		unsafe void updateProjection(ColumnImpl column, long newItemsCount, long bulk, decimal[] newValues)
		{
			long[] new_items_ids = new long[bulk];
			long offset = 0;

			// cycle contains sorting new ids
			while (offset < newItemsCount)
			{
				long real_bulk = Math.Min((newItemsCount - offset), bulk);
				if (real_bulk != bulk)
				{
					new_items_ids = new long[real_bulk];
					newValues = new decimal[real_bulk];
				}

				long new_items_start_index = _iResultColumn.Count;

				for (int i = 0; i < real_bulk; i++)
				{
					new_items_ids[i] = new_items_start_index + i;
				}

				this.sortIDsBySourceColumn(new_items_ids, new_items_start_index);

				column.BeginRead();

				// New decimal values come from the source column's memory.
				mergeProjection(_iResultColumn, new_items_ids, (decimal*)column.PtrRead, real_bulk);

				column.EndRead();

				offset += real_bulk;
			}
		}

		/// <summary>
		/// decimal version of the backward in-place merge.
		/// </summary>
		unsafe void mergeProjection(ColumnImpl projection, long[] newItemsIds, decimal* newValues, long newItemsCount)
		{
			ColumnImpl srcColumn = _iIndex.Oids;
			srcColumn.BeginRead();
			projection.BeginWrite();

			long old_items_count = projection.Count;

			// Last old value: old count times 16 bytes, back one element.
			decimal* old_tmp_values = (decimal*)(projection.PtrRead + (old_items_count * sizeof(decimal))) - 1;
			decimal* tmp_values = old_tmp_values + newItemsCount;
			long* source_id = (long*)(srcColumn.PtrRead + (srcColumn.Count * sizeof(long)));
			long* source_id_end = (long*)srcColumn.PtrRead;

			while ((source_id != source_id_end) && !Break)
			{
				--source_id;

				// Oids below the old count move an existing value.
				if (*source_id < old_items_count)
				{
					*tmp_values-- = *old_tmp_values--;
				}
				else if (*source_id < old_items_count + newItemsCount)
				{
					*tmp_values-- = *(newValues + *source_id);

					// Stops once every new row is placed.
					if (tmp_values == old_tmp_values)
					{
						break;
					}
				}
			}

			// Count covers old and new rows, after which both columns are closed.
			projection.Count = old_items_count + newItemsCount;
			srcColumn.EndRead();
			projection.EndWrite();
		}

		/// <summary>
		/// decimal sorted read that restores each value to its oid's slot.
		/// </summary>
		unsafe static void NaiveSortedProjectionRead(ColumnImpl col, long[] ids, decimal[] values, long[] order, int count, bool allowNull, long nullValue, decimal nullValueRes)
		{
			GetOrder(ids, order, count);

			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// Null oids give the decimal null value.
					values[order[i]] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[order[i]]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[order[i]] = col.Read(ids[i], out values[order[i]]);
				}
			}
		}

		/// <summary>
		/// decimal read in the given oid order.
		/// </summary>
		unsafe static void NaiveProjectionRead(ColumnImpl col, long[] ids, decimal[] values, int count, bool allowNull, long nullValue, decimal nullValueRes)
		{
			if (allowNull)
			{
				for (int i = 0; i < count; i++)
				{
					// A null oid skips the read.
					values[i] = ids[i] == nullValue ? nullValueRes : col.Read(ids[i], out values[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					values[i] = col.Read(ids[i], out values[i]);
				}
			}
		}

		#endregion
	}
}
