/*
 * Moves row changes between a DiagramSession's exposed data and its diagram rowsets.
 * CollectChanges snapshots the session's added, modified and deleted entity rows, plus its new
 * diagram rows, as a DataSetChanges. ApplyChanges replays such a snapshot onto a session by
 * matching primary keys. SyncCachedRows rebuilds diagram rows from cached data sets. It first
 * loads the entity rows they point to into the owner rowsets' storage, then adds one diagram row
 * per cached row, whose key columns hold row numbers into those owner tables.
 */
namespace C1.Data.InternalImpl
{
	using System;
	using System.Collections;
	using System.Collections.Specialized; // for ListDictionary
	using System.Data;
	using System.Globalization;

	using C1.Data.SchemaObjects;

	using C1.Data;

	class DiagramChangeApplier
	{
		/// <summary>
		/// Gives access to the exposed data set, the diagram and the rowset for each table view;
		/// every method reads from it.
		/// </summary>
		DiagramSession session;

		internal DiagramChangeApplier(DiagramSession session)
		{
			this.session = session;
		}

		#region Manage Changes Backlog

		/// <summary>
		/// For each table view in changeLog, this first brings the simple child rowsets up to date,
		/// then appends one storage row and item per cached diagram row. Each key column is linked
		/// to an owner row found or added by primary key. dataSets spans all table views, so a
		/// child rowset fed by the same cached data set is loaded once. When entityChanges is null,
		/// nothing is treated as deleted.
		/// </summary>
		internal void SyncCachedRows(ListDictionary changeLog, DataSetChanges entityChanges)
		{
			ListDictionary dataSets = null;

			// NOTE: this code assumes changelog has rows in top-down diagram order

			IDictionaryEnumerator enumerator = changeLog.GetEnumerator();
			while (enumerator.MoveNext())
			{
				TableView tableView = (TableView)enumerator.Key;
				CachedDataSet cachedDataSet = (CachedDataSet)enumerator.Value;
				SerializableDataSet dataSet = cachedDataSet.Data;
				CachedDataSetInfo info = cachedDataSet.Info;

				RowsetBase rowset = session.FindViewRowset(tableView);
				DataTable rowsetTable = rowset.GetStorage();
				// Cached diagram rows come from InternalDataSet, while the entity rows their
				// surrogates index come from ExposedDataSet.
				DataTable dataSetChanges = dataSet.InternalDataSet.Tables[rowsetTable.TableName];

				DataSet entityChangesDelete = entityChanges == null ? null : entityChanges.EntityDeletes;

				ArrayList ownerStack = new ArrayList();
				// ownerStack receives the rowset's links; child relation links are taken out
				// below, leaving the owner links whose key columns each diagram row fills.
				rowset.CollectLinks(ownerStack, false);

				IList lookupRelations = rowset.GetConstraintLinks();
				// Walks backward so RemoveAt does not shift entries not yet visited.
				for (int idx = ownerStack.Count - 1; idx >= 0; idx--)
				{
					IndexedRowBinding link = ownerStack[idx] as IndexedRowBinding;
					if (link is ChildRelationBinding)
					{
						ownerStack.RemoveAt(idx);
						RowsetBase simpleRowset = link.Target();

						if (dataSets == null)
							dataSets = new ListDictionary();

						// Skips the load when this rowset was already filled from this same cached
						// data set, e.g. by an earlier table view sharing the child link.
						if (dataSets[simpleRowset] != (object)dataSet)
						{
							dataSets[simpleRowset] = dataSet;

							DataTable simpleRowsetTable = simpleRowset.GetStorage();
							DataTable dataSetSimpleChanges = dataSet.ExposedDataSet.Tables[simpleRowsetTable.TableName];

							DataRowCollection ownerRows  = simpleRowsetTable.Rows;
							DataRowCollection dataSetRows = dataSetSimpleChanges.Rows;
							DataColumn[] pkey = dataSetSimpleChanges.PrimaryKey;
							object[] key = new object[pkey.Length];

							DataRowCollection entityDelete =  entityChangesDelete == null ? null : entityChangesDelete.Tables[simpleRowsetTable.TableName].Rows;
							for (int ridx = 0; ridx < dataSetRows.Count; ridx++)
							{
								DataRow row = dataSetRows[ridx];

								for (int index = 0; index < pkey.Length; index++)
									key[index] = row[pkey[index]];

								TableRow storageRow = (TableRow)ownerRows.Find(key);

								if (storageRow == null)
								{
									// A missing row is added unless its key is among the entity
									// deletes, so rows deleted in this change set are not brought
									// back.
									if (entityDelete == null || !entityDelete.Contains(key))
									{
										storageRow = (TableRow)ownerRows.Add(dataSetRows[ridx].ItemArray);
										// Accepting at once leaves the row Unchanged rather than
										// Added; its original number is the rowset's item count
										// before CreateItem adds it.
										storageRow.AcceptChanges();

										storageRow.OriginalRowNo(simpleRowset.GetItems().Count);
										storageRow.ProposedRowNo(storageRow.OriginalRowNo());
										storageRow.CurrentRowNo(ownerRows.Count);

										simpleRowset.CreateItem(storageRow);
									}
								}
								else
								{
									// Only Unchanged rows are refreshed from the cache; rows with
									// pending local edits keep their values.
									if (storageRow.RowState == DataRowState.Unchanged)
									{
										storageRow.ItemArray = row.ItemArray;
										storageRow.AcceptChanges();
									}
								}
							}
						}
					}
				}

				// Per owner link, caches the entity table, its key columns, a reusable key buffer
				// and the matching deleted rows, so the row loop below does no lookups by name.
				TableSyncState[] tableStates = new TableSyncState[ownerStack.Count];
				for (int idx = 0; idx < ownerStack.Count; idx++)
				{
					IndexedRowBinding link = ownerStack[idx] as IndexedRowBinding;
					string tableName = link.Target().GetStorage().TableName;
					DataTable entityTable = dataSet.ExposedDataSet.Tables[tableName];
					tableStates[idx] = new TableSyncState();
					tableStates[idx].rows = entityTable.Rows;
					DataColumn[] pkey = entityTable.PrimaryKey;
					tableStates[idx].primaryKeyColumns = pkey;
					tableStates[idx].keyBuffer = new object[pkey.Length];

					if (entityChangesDelete != null)
						tableStates[idx].deletedRows = entityChangesDelete.Tables[tableName].Rows;
					else
						tableStates[idx].deletedRows = null;

					bool forceInsertedIfCalcfieldExists = false;

					// When the owner rowset has no items yet, an IndexedChangeBinding, or a
					// ParentRelationBinding whose label is in info.tableNames, is marked
					// added-only: its rows are appended with no Find and no last-key check.
					if (link.Target().GetItems().Count == 0)
					{
						if (link is IndexedChangeBinding)
							forceInsertedIfCalcfieldExists = true;
						else if ((link is ParentRelationBinding) && (info.tableNames != null && info.tableNames.Contains(link.Label())))
							forceInsertedIfCalcfieldExists = true;
					}

					tableStates[idx].isAddedOnly = forceInsertedIfCalcfieldExists;
				}

				object[] columns = new object[rowsetTable.Columns.Count];					
				// pkeyData exists only when there are entity deletes; it collects the proposed row
				// numbers that become the new row's accepted values.
				object[] pkeyData = (entityChangesDelete == null ? null : new object[rowsetTable.Columns.Count]);

				for (int j = 0; j < columns.Length; j++)
				{
					columns[j] = System.Convert.DBNull;
					if (pkeyData != null)
						pkeyData[j] = System.Convert.DBNull;
				}

				for (int i = 0; i < dataSetChanges.Rows.Count; i++)
				{
					// skip turns false once an owner row of this diagram row is found among the
					// deletes; later owners are then not checked.
					bool skip = true;
					for(int j = 0; j < ownerStack.Count; j++)
					{
						IndexedRowBinding link = (IndexedRowBinding)ownerStack[j];
						// Cleared first so that a -1 surrogate leaves this key column DBNull
						// instead of the previous row's number.
						columns[link.KeyColumn()] = System.Convert.DBNull;
						RowsetBase ownerRowset = link.Target();
						DataRowCollection ownerRows = ownerRowset.GetStorage().Rows;
						// The surrogate is a row index into the cached entity table, not a key; -1
						// means this diagram row has no owner on this link.
						int surrKey = (int)dataSetChanges.Rows[i][link.KeyColumn()];

						if (surrKey == -1)
							continue;

						TableSyncState tableState = tableStates[j];

						DataRow dataRow = tableState.rows[surrKey];

						bool forceInsertedIfCalcfieldExists = tableState.isAddedOnly;

						object[] key = null;
						// Added-only links need no key unless deletes must be checked, so key
						// stays null for them.
						if (!forceInsertedIfCalcfieldExists || entityChangesDelete != null)
						{
							key = tableState.keyBuffer;
							DataColumn[] pkey = tableState.primaryKeyColumns;

							for (int idx = 0; idx < pkey.Length; idx++)
								key[idx] = dataRow[pkey[idx]];
						}

						bool isDeleted = false;
						if (skip && entityChangesDelete != null)
						{
							DataRowCollection entityDelete = tableState.deletedRows; 
							if (entityDelete != null && entityDelete.Contains(key))
							{
								isDeleted = true;
								skip = false;
							}
						}

						TableRow storageRow = null;
						bool sameAsLast = false;

						// Consecutive diagram rows often share an owner: if this key equals the
						// previous row's key on this link, that storage row is reused without a
						// Find. E.g. two rows whose owner key is 7 cost one Find, then one cache
						// hit.
						if (!forceInsertedIfCalcfieldExists)
						{
							if (tableState.lastKey != null)
							{
								sameAsLast = true;
								for(int index = 0; sameAsLast && index < tableState.primaryKeyColumns.Length; index++)
								{
									if (!key[index].Equals(tableState.lastKey[index]))
									{
										sameAsLast = false;
										break;
									}
								}
							}

							if (sameAsLast)
								storageRow = tableState.lastRow;
							else
								storageRow = (TableRow)ownerRows.Find(key);
						}

						// With no match, or on an added-only link, the entity row is appended and
						// accepted. A deleted owner gets no item, and its original number is its
						// storage index.
						if (storageRow == null)
						{
							storageRow = (TableRow)ownerRows.Add(dataRow.ItemArray);
							storageRow.AcceptChanges();

							storageRow.ProposedRowNo(ownerRows.Count - 1);
							storageRow.CurrentRowNo(storageRow.ProposedRowNo());

							if (!isDeleted)
							{
								storageRow.OriginalRowNo(ownerRowset.GetItems().Count);
								ownerRowset.CreateItem(storageRow);
							}
							else
								storageRow.OriginalRowNo(storageRow.ProposedRowNo());
						}
						else if (!sameAsLast && storageRow.RowState == DataRowState.Unchanged)
						{
							// A found row without local edits takes the cached values; a row
							// reused from the last key was already handled on first use.
							storageRow.ItemArray = dataRow.ItemArray;
							storageRow.AcceptChanges();
						}
						// The diagram row points at the owner by its original row number, while
						// pkeyData gets the proposed number.
						columns[link.KeyColumn()] = storageRow.OriginalRowNo();
						if (pkeyData != null)
							pkeyData[link.KeyColumn()] = storageRow.ProposedRowNo();
						if (!forceInsertedIfCalcfieldExists && !sameAsLast)
						{
							if (tableState.lastKey == null)
							{
								tableState.lastKey = new object[tableState.primaryKeyColumns.Length];
							}

							// Copied because key is the shared keyBuffer, which the next diagram
							// row overwrites.
							key.CopyTo(tableState.lastKey, 0);
							tableState.lastRow = storageRow;
						}
					} // for(int j = 0; j < ownerStack.Count; j++)

					TableRow newRow;
					if (entityChangesDelete != null)
						newRow = (TableRow)rowsetTable.Rows.Add(pkeyData);
					else
						newRow = (TableRow)rowsetTable.Rows.Add(columns);

					// The original number is the item count before CreateItem; the proposed and
					// current numbers are the storage index.
					newRow.OriginalRowNo(rowset.GetItems().Count);
					newRow.ProposedRowNo(rowsetTable.Rows.Count - 1);
					newRow.CurrentRowNo(newRow.ProposedRowNo());

					DataItem item = rowset.CreateItem(newRow);
					item.HasChildRowChanges();
					newRow.AcceptChanges();

					// Assigning columns after AcceptChanges leaves the row Modified. Its original
					// version holds the proposed numbers from pkeyData, and its current version
					// holds the original numbers.
					if (entityChangesDelete != null)
					{
						newRow.ItemArray = columns;
						item.HasChildRowChanges();
					}

					if (!skip) // skip == false means we're dealing with an entity that has been deleted during the current changeset
					{
						// The item just created is the last in the rowset and in each constraint
						// target's list, so the last entry of each is removed; the storage row
						// stays, marked Deleted.
						newRow.Delete();
						rowset.GetItems().GetItems().RemoveAt(rowset.GetItems().Count - 1);

						if (lookupRelations != null)
						{
							// remove rows from parentRowset's children collection too
							foreach (RowBinding relation in lookupRelations)
								relation.Target().GetItems().GetItems().RemoveAt(relation.Target().GetItems().Count - 1);
						}
					}

				} // END: for (int i = 0; i < dataSetChanges.Rows.Count; i++)
			}
		}

		#endregion

		#region Apply Indirect Changes

		/// <summary>
		/// Snapshots the session's pending changes: copies of added and modified rows, original
		/// values of deleted rows, and, for each new diagram row, the primary keys of the simple
		/// entities it references. Each DataSet is null when there is nothing of its kind.
		/// </summary>
		internal DataSetChanges CollectChanges()
		{
			DataSet addsAndUpdates = session.ExposedDataSet.GetChanges(DataRowState.Added|DataRowState.Modified);
			if (addsAndUpdates != null)
			{
				// Relations and foreign keys are dropped so the partial copy can hold child rows
				// whose parents were not copied.
				addsAndUpdates.Relations.Clear();
				foreach (DataTable table in addsAndUpdates.Tables)
				{
					for (int i = table.Constraints.Count - 1; i >= 0; i--)
					{
						System.Data.ForeignKeyConstraint c = table.Constraints[i] as System.Data.ForeignKeyConstraint;
						if (c != null)
							table.Constraints.RemoveAt(i);
					}
					RowsetTable exposedTable = session.ExposedDataSet.Tables[table.TableName] as RowsetTable;
					RowsetBase itemRowset = exposedTable.Owner();
					foreach (EntityItem field in itemRowset.GetColumnList())
					{
						// For each validator of each column, every copied row gets RowState2.b at
						// the column index GetRowCount returns.
						foreach (ICalculationContext validator in field.Validators())
						{
							int index = validator.GetRowCount();
							foreach (DataRow row in table.Rows)
								row[index] = RowState2.b;
						}
					}
				}
			}

			DataSet deletes = null;
			foreach (DataTable table in session.ExposedDataSet.Tables)
			{
				DataTable cloneTable = null;
				if (deletes != null)
					cloneTable = deletes.Tables[table.TableName];
				object[] itemArray = new object[table.Columns.Count];
				for (int i = 0; i < table.Rows.Count; i++)
				{
					DataRow row = table.Rows[i];
					// The deletes set is built lazily on the first deleted row, from a schema-only
					// clone of every exposed table with foreign keys removed.
					if (row.RowState == DataRowState.Deleted)
					{
						if (deletes == null)
						{
							deletes = new DataSet();
							deletes.Locale = CultureInfo.InvariantCulture;
							foreach (DataTable tb in session.ExposedDataSet.Tables)
							{
								DataTable clone = tb.Clone();
								for (int idx = clone.Constraints.Count - 1; idx >= 0; idx--)
								{
									System.Data.ForeignKeyConstraint fkc = clone.Constraints[idx] as System.Data.ForeignKeyConstraint;
									if (fkc != null)
										clone.Constraints.RemoveAt(idx);
								}
								deletes.Tables.Add(clone);
							}
							deletes.Relations.Clear();
							cloneTable = deletes.Tables[table.TableName];
						}
						// A deleted row has no current version, so values come from the original
						// version; itemArray is reused because Rows.Add copies its values into a
						// new row.
						for (int j = 0; j < table.Columns.Count; j++)
							itemArray[j] = row[j, DataRowVersion.Original];
						cloneTable.Rows.Add(itemArray);
					}
				}
			}

			DataSetChanges changes = new DataSetChanges(addsAndUpdates, deletes);
			foreach (TableView tableView in session.OwnerDiagram.TableViews)
			{
				RowsetBase rowset = session.FindViewRowset(tableView);
				// Only rowsets flagged with a new item are scanned, and of their items only
				// storage rows in the Added state are recorded.
				if (rowset.GetHasNewItem())
				{
					IList simpleRowsets = GetSimpleRowsets(rowset);
					foreach (DataItem item in rowset.GetItems())
					{
						DataRow row = item.StorageRow;
						if (row.RowState == DataRowState.Added)
						{
							bool flag = true;
							object[] mainKeys = new object[simpleRowsets.Count];
							for (int j = 0; flag && j < simpleRowsets.Count; j++)
							{
								IndexedRowBinding simpleLink = simpleRowsets[j] as IndexedRowBinding;
								DataTable simpleTable = simpleLink.Target().GetStorage();
								// A -1 surrogate on any simple link drops the whole row. Otherwise
								// the surrogate, a row index, is turned into that entity's primary
								// key values, which ApplyChanges uses to find the entity again.
								int surrKey = (int) row[simpleLink.KeyColumn()];
								if (surrKey == -1)
									flag = false;
								else
								{
									object[] keyValues = GetKeyValues(simpleTable, surrKey);
									mainKeys[j] = keyValues;
								}
							}
							if (flag)
								changes.AddDiagEntityRow(tableView.Name, mainKeys, null);
						}
					}
				}
			}

			return changes;
		}

		/// <summary>
		/// Replays a DataSetChanges onto this session, matching entity rows by primary key. Found
		/// rows take the new values and unmatched Added rows are appended through the owner rowset.
		/// Unmatched modified rows are dropped, and deletes whose key is not found are ignored.
		/// </summary>
		internal void ApplyChanges(DataSetChanges changes)
		{
			if (changes.EntityAddsAndUpdates != null)
			{
				foreach (DataTable table in changes.EntityAddsAndUpdates.Tables)
				{
					RowsetTable localTable = (RowsetTable)session.ExposedDataSet.Tables[table.TableName];
					for (int i = 0; i < table.Rows.Count; i++)
					{
						DataRow row = table.Rows[i];
						object[] keyValues = GetKeyValues(table, i);
						DataRow row2 = localTable.Rows.Find(keyValues);
						if (row2 != null)
							row2.ItemArray = row.ItemArray;
						else if (row.RowState == DataRowState.Added)
							localTable.Owner().AddRow(row.ItemArray, false);
					}
				}
			}
			if (changes.EntityDeletes != null)
			{
				foreach (DataTable table in changes.EntityDeletes.Tables)
				{
					DataTable localTable = session.ExposedDataSet.Tables[table.TableName];
					for (int i = 0; i < table.Rows.Count; i++)
					{
						object[] keyValues = GetKeyValues(table, i);
						DataRow row = localTable.Rows.Find(keyValues);
						if (row != null)
							row.Delete();
					}
				}
			}
			ListDictionary lD = changes.DiagEntityAdds;
			if (lD != null)
			{
				IDictionaryEnumerator enumerator = lD.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string tableViewName = (string)enumerator.Key;
					RowsetBase rowset = session.FindViewRowset(session.OwnerDiagram.TableViews[tableViewName]);
					// MainEntityKeys[i] belongs to the i-th link only while GetSimpleRowsets
					// returns links in the same order as when the keys were collected.
					IList simpleRowsets = GetSimpleRowsets(rowset);

					DataTable rowsetTable = rowset.GetStorage();
					object[] columns = new object[rowsetTable.Columns.Count];

					IList rows = (IList)enumerator.Value;
					foreach (DataSetChanges.DiagramEntityRow r in rows)
					{
						for (int j = 0; j < columns.Length; j++)
							columns[j] = DBNull.Value;
						bool mainKeysFound = true;
						// Each key column is filled from its link. If any main entity is not found in
						// the local data, the row is not added.
						for (int i = 0; i < simpleRowsets.Count; i++)
						{
							IndexedRowBinding simpleLink = simpleRowsets[i] as IndexedRowBinding;
							DataTable simpleTable = simpleLink.Target().GetStorage();
							object[] keyValues = (object[])r.MainEntityKeys[i];
							TableRow simpleRow = simpleTable.Rows.Find(keyValues) as TableRow;
							if (simpleRow != null)
								columns[simpleLink.KeyColumn()] = simpleRow.OriginalRowNo();
							else
								mainKeysFound = false;
						}
						if (mainKeysFound)
						{
							// The rowset is flagged with a new item so that a later CollectChanges
							// scans it and records this row again.
							DataItem item = rowset.AddRow(columns, false);
							item.HasChildRowChanges();
							rowset.SetHasNewItem(true);
						}
					}
				}
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Reads the primary key values of the row at rowIndex, in PrimaryKey column order; a table
		/// without a primary key yields an empty array.
		/// </summary>
		private object[] GetKeyValues(DataTable table, int rowIndex)
		{
			DataRow row = table.Rows[rowIndex];
			DataColumn[] primaryKey = table.PrimaryKey;
			object[] values = new object[primaryKey.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = row[primaryKey[i]];
			return values;
		}

		/// <summary>
		/// Keeps, in collected order, only the links from CollectLinks(.., true) whose target is a
		/// SimpleEntityRowset; walking backward keeps RemoveAt from skipping entries.
		/// </summary>
		IList GetSimpleRowsets(RowsetBase rowset)
		{
			ArrayList simpleRowsets = new ArrayList();
			rowset.CollectLinks(simpleRowsets, true);
			for (int idx = simpleRowsets.Count - 1; idx >= 0; idx--)
			{
				RowBinding link = (RowBinding)simpleRowsets[idx];
				if (!(link.Target() is SimpleEntityRowset)) 
					simpleRowsets.RemoveAt(idx);
			}
			return simpleRowsets;
		}

		/// <summary>
		/// Holds per-owner-link state for one pass of SyncCachedRows. lastKey and lastRow remember
		/// the previous diagram row's owner, and isAddedOnly marks links whose rows are always
		/// appended.
		/// </summary>
		private class TableSyncState
		{
			internal DataRowCollection rows;
			internal DataRowCollection deletedRows;
			internal DataColumn[] primaryKeyColumns;
			internal object[] keyBuffer;
			internal object[] lastKey;
			internal TableRow lastRow;
			internal bool isAddedOnly;
		}
		#endregion
	}
}
