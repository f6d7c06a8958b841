using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using C1.Data;

namespace C1.Data.InternalImpl {

	// The purpose of this class is to integrate the changes between the Diagram and the Dataset.
	// All rows referenced by a loaded row are added first, and then the row itself.

internal class DiagramChangeMerger {
	
		#region Structures

	/// <summary>
	/// Per-reference lookup state for one merge pass, built once per view so key buffers and the
	/// last-match cache are reused across source rows.
	/// </summary>
	private class RowReferenceState {
		
		internal DataRowCollection Rows; // Rows of the referenced table
		internal DataRowCollection DeletedRows; // Deleted rows of the referenced table
		internal DataColumn [] KeyColumns;
		internal object [] KeyValues; // Array big as number of columns in the key
		internal object [] LastKey;
		/// <summary>
		/// LastKey and LastRow cache the most recent match; a source ordered by the reference key
		/// then skips Find for runs of repeated keys.
		/// </summary>
		internal EntityDataRow LastRow;
		/// <summary>
		/// True only when the referenced rowset started empty and the reference forces rows in, so
		/// every source row adds a new referenced row without a key lookup.
		/// </summary>
		internal bool HasNoKey;

		public RowReferenceState() {}
	}

		#endregion

	private DiagramSession _mgr;
	
	internal DiagramChangeMerger(DiagramSession diagramSession) {
		_mgr = diagramSession;
	}

	/// <summary>
	/// Merges each cached data set into the rowset of its view. Referenced rows must be in place
	/// before the owning row, because the owning row stores their row numbers.
	/// </summary>
	internal void MergeChanges(ListDictionary ve_csdata, DataSetChanges extraChanges) {
		ListDictionary secondaryReferences = null;
		foreach(SchemaObjects.TableView dte in ve_csdata.Keys) {
			CachedDataSet cookie = (CachedDataSet) ve_csdata[dte];
			SerializableDataSet serData = cookie.Data;
			CachedDataSetInfo info = cookie.Info;
			InternalRowset rowset = _mgr.FindRowsetForView(dte);		
			DataTable target = rowset.Storage;
			DataTable source = serData.InternalDataSet.Tables[target.TableName];

			// Integrate changes 
			DataSet deletedTable = extraChanges == null ? null : extraChanges.EntityDeletes; // Deleted rows
			// Get direct and indirect references
			ArrayList irs = new ArrayList(); 
			rowset.GetIndirectReferences(irs, false);
			IList drs = rowset.GetDirectReferences();
			// Walks backwards so RemoveAt leaves the indexes still to be visited unchanged.
			for(int z = irs.Count-1;z >= 0;z--) {
				ColumnRowsetReference ir = irs[z] as ColumnRowsetReference;
				// If it is a foreign reference then process it alone
				if(ir is ForeignRowsetReference) {
					irs.RemoveAt(z);
					InternalRowset secDTE = ir.Referenced;
					if(secondaryReferences == null)
						secondaryReferences = new ListDictionary();
					// Each referenced rowset is filled only once per data set; a repeated pair
					// skips the copy.
					if(secondaryReferences[secDTE] != serData) {
						secondaryReferences[secDTE] = serData;
					}
					else
						continue;
					// Add data from the dataset to the target rowset
					DataTable target2 = secDTE.Storage;
					DataTable source2 = serData.ExposedDataSet.Tables[target2.TableName];
					DataRowCollection target2Rows = target2.Rows;
					DataRowCollection source2Rows = source2.Rows;
					DataColumn [] source2Key = source2.PrimaryKey;
					object [] keyBuffer = new object[source2Key.Length];
					DataRowCollection deletedRows = deletedTable == null ? null : deletedTable.Tables[target2.TableName].Rows;
					for(int con=0;con < source2Rows.Count;con++) {
						DataRow srcrow = source2Rows[con];
						for(int i=0;i < source2Key.Length;i++)
							keyBuffer[i] = srcrow[source2Key[i]];
						EntityDataRow trtrow = (EntityDataRow) target2Rows.Find(keyBuffer);
						// If it is new, add it
						if(trtrow == null) {
							// Look if the record was marked for deletion,
							// maybe the record was deleted there, but still exists in the dataset
							if(deletedRows == null || !deletedRows.Contains(keyBuffer)) {
								// A foreign row is added only when it is absent from the target
								// and not listed as deleted, so rows deleted on the diagram side
								// stay deleted.
								trtrow = (EntityDataRow) target2Rows.Add(source2Rows[con].ItemArray);
								// Set up the deferred changes
								trtrow.AcceptChanges();
								trtrow.RowNoInRowset = secDTE.Rows.Count;
								trtrow.IndexInDataTable = trtrow.RowNoInRowset;
								trtrow.OriginalRowNo = target2Rows.Count - 1;
								// And add it
								secDTE.AddRowObj(trtrow);
							}
						}
						// Else, refresh an unchanged row
						else if(trtrow.RowState == DataRowState.Unchanged) {
							// Only unchanged rows are refreshed, so local edits that are not saved
							// yet are kept.
							trtrow.ItemArray = srcrow.ItemArray;
							trtrow.AcceptChanges();
						}
					}
				}
			}

			RowReferenceState [] ris = new RowReferenceState[irs.Count];

			for(int i=0;i < irs.Count;i++) {
				ColumnRowsetReference ir = irs[i] as ColumnRowsetReference;
				string name = ir.Referenced.Storage.TableName;
				DataTable tsource = serData.ExposedDataSet.Tables[name];
				ris[i] = new RowReferenceState();
				ris[i].Rows = tsource.Rows;
				DataColumn [] tkey = tsource.PrimaryKey;
				ris[i].KeyColumns = tkey;
				ris[i].KeyValues = new object[tkey.Length];
				if(deletedTable != null) {
					DataTable tDel = deletedTable.Tables[name];
					ris[i].DeletedRows = tDel.Rows;
				}
				else
					ris[i].DeletedRows = null;
				// Forcing new rows applies only to an empty referenced rowset, where a key search
				// could never match.
				bool f = false;
				// if the row count is 0, force to add rows always
				if(ir.Referenced.Rows.Count == 0) {
					if(ir is RequiredRowsetReference)
						f = true;
					else if(ir is MainEntity) {
						if(info.SelfReferenceNames != null && info.SelfReferenceNames.Contains(ir.RelationName)) {
							// If RelationName is contained in info.SelfReferenceNames, force instant
							// added rows.
							f = true;
						}
					}
				}
				ris[i].HasNoKey = f;
			}

			object [] rowBuf = new object[target.Columns.Count];
			object [] DeletedRowBuf = deletedTable == null ? null : new object [target.Columns.Count];
			// Both buffers start as DBNull so columns not set from a reference go in as null.
			for(int i=0;i < rowBuf.Length;i++) {
				rowBuf[i] = Convert.DBNull;
				if(DeletedRowBuf != null)
					DeletedRowBuf[i] = Convert.DBNull;
			}

		// For each row in the source table, add the row in the destination
		// rowset, and look for the references of that row in the
		// target rows.
		for(int i=0; i < source.Rows.Count;i++) {
			// Check if the added row is also deleted, we must detect it before
			// adding all the references because they would be marked as deleted also
			bool add = true;
			// Look for reference rows
			for(int k=0; k < irs.Count;k++) {
				// Each slot is cleared per source row so a -1 reference leaves null in its column
				// instead of the previous row's value.
				ColumnRowsetReference ir = (ColumnRowsetReference) irs[k];
				rowBuf[ir.RowNoOrdinal] = Convert.DBNull;
				InternalRowset referredRowset = ir.Referenced;
				DataRowCollection targetReferredRows = referredRowset.Storage.Rows;
				int mainRow = (int) source.Rows[i][ir.RowNoOrdinal];
				if(mainRow != -1) {
					RowReferenceState ri = ris[k];
					DataRow srcRow = ri.Rows[mainRow];
					bool forceNew = ri.HasNoKey;
					object [] sKey = null;
					// The key is still built under forceNew when deletions exist, because the
					// deleted-row check needs it.
					if(!forceNew || deletedTable != null) {
						sKey = ri.KeyValues;
						for(int j=0;j < ri.KeyColumns.Length;j++)
							sKey[j] = srcRow[ri.KeyColumns[j]];
					}

					// Detect adding and deleted now at the same time
					bool isDel =false;
					// Once one reference is found deleted, later references are not checked, and
					// add stays false for the whole row.
					if(add && deletedTable != null) {
						DataRowCollection refDel = ri.DeletedRows;
						if(refDel != null && refDel.Contains(sKey)) {
							isDel = true;
							add = false;
						}
					}

					EntityDataRow trtrow = null;
					bool foundCachedKeys = false;
					if(!forceNew) {
						// Try first with the previous inserted record
						// Used with a ordered dataset with lots of repeated keys
						if(ri.LastKey != null) {
							foundCachedKeys = true;
							// Compare elements of the key
							for(int j=0;foundCachedKeys && j < ri.KeyColumns.Length;j++) {
								if(!sKey[j].Equals(ri.LastKey[j])) {
									foundCachedKeys = false; // Stop the search
									break; // Break the matching loop
								}
							}
							if(foundCachedKeys)
								trtrow = ri.LastRow;
						}
						// If it is not cached, search it
						if(!foundCachedKeys) {
							trtrow = (EntityDataRow) targetReferredRows.Find(sKey);
						}
					}

					// Reference not present, add it
					if(trtrow == null) {
						// AcceptChanges marks the row Unchanged, so a merged row is never reported
						// as an addition by ExtractChanges.
						trtrow = (EntityDataRow) targetReferredRows.Add(srcRow.ItemArray);
						trtrow.AcceptChanges(); // this line is for change the state from added to unchanged
						trtrow.IndexInDataTable = targetReferredRows.Count - 1;
						trtrow.OriginalRowNo = trtrow.IndexInDataTable;
						if(!isDel) {
							trtrow.RowNoInRowset = referredRowset.Rows.Count;
							referredRowset.AddRowObj(trtrow);
						}
						else {
							// Was deleted, so it is kept only in the storage
							trtrow.RowNoInRowset = trtrow.IndexInDataTable;
						}
					}
					// Reference is present, and is an unchanged row, update it
					else if(!foundCachedKeys && trtrow.RowState == DataRowState.Unchanged) {
						trtrow.ItemArray = srcRow.ItemArray;
						trtrow.AcceptChanges();
					}

					rowBuf[ir.RowNoOrdinal] = trtrow.RowNoInRowset;
					// Update the deleted row value
					if(DeletedRowBuf != null) {
						// With deletions present, the row is first stored with storage indexes;
						// these become the original values once AcceptChanges is called below.
						DeletedRowBuf[ir.RowNoOrdinal] = (int) trtrow.IndexInDataTable;
					}
					// Save the key of the row to see if the next row matches, save last found item and its key
					if(!forceNew && !foundCachedKeys) {
						if(ri.LastKey == null)
							ri.LastKey = new object[ri.KeyColumns.Length];
						sKey.CopyTo(ri.LastKey, 0);
						ri.LastRow = trtrow;
					}
				}
			}

			EntityDataRow drow;

			if(DeletedRowBuf != null) {
				drow = (EntityDataRow)target.Rows.Add(DeletedRowBuf); 
			}
			else
				drow = (EntityDataRow) target.Rows.Add(rowBuf); 

			// Update the row information
			drow.RowNoInRowset = rowset.Rows.Count;
			drow.IndexInDataTable = target.Rows.Count-1;
			drow.OriginalRowNo = drow.IndexInDataTable;
			DataItem last = rowset.AddRowObj(drow);
			last.Init();
			// AcceptChanges before the rowset numbers are written means the original version keeps
			// storage indexes while the current version shows rowset numbers.
			drow.AcceptChanges();
			if(DeletedRowBuf != null) {
				drow.ItemArray = rowBuf;
				last.Init();
			}

			// The row is not present in the destination DataSet
			if(!add) {
				// A row whose reference was deleted is added and then deleted, so it is recorded
				// as a deletion. It and the last row of each direct reference are removed from the
				// visible lists.
				drow.Delete();
				rowset.Rows.InnerList.RemoveAt(rowset.Rows.Count-1);
				if(drs!=null)
					foreach(RowsetReference secdr in drs) {
						secdr.Referenced.Rows.InnerList.RemoveAt(secdr.Referenced.Rows.Count-1);
					}
			}
		}
	} // foreach view
}

/// <summary>
/// Builds the change set in three phases: added and modified entity rows, deleted entity rows, then
/// rows added to diagram views as keys of their referenced rows.
/// </summary>
internal DataSetChanges ExtractChanges() {
	// First phase: get the added and modified rows of the dataset
	DataSet changes = _mgr.ExposedDataSet.GetChanges(DataRowState.Added | DataRowState.Modified);
	if(changes != null) {
		// Relations and foreign keys are removed so the changed rows can hold values that no
		// longer satisfy them.
		changes.Relations.Clear();
		foreach(DataTable fullDelTable in changes.Tables) {
			for(int nrel=fullDelTable.Constraints.Count-1;nrel >= 0;nrel--) { 
				ForeignKeyConstraint rel = fullDelTable.Constraints[nrel] as ForeignKeyConstraint;

				if(rel != null) {
					fullDelTable.Constraints.RemoveAt(nrel);
				}
			}
			EntityDataTable dest = _mgr.ExposedDataSet.Tables[fullDelTable.TableName] as EntityDataTable;
			InternalRowset rowset = dest.RowsetObject;
			foreach(RowsetField df in rowset.Fields) {
				foreach(KeySource frc in df.FieldReferences) {
					// Reset the key columns of the changed rows
					int colOrd = frc.GetColumnOrdinal();
					foreach(DataRow dr in fullDelTable.Rows) {
						// Key source columns are reset to Uninitialized so stale local key values
						// are never sent.
						dr[colOrd] = PendingValue.Uninitialized;
					}
				}
			}
		}
	} // if(changes != null)

	// Second phase: Get deleted rows of the dataset
	DataSet entityAdds = null;
	foreach(DataTable dest in _mgr.ExposedDataSet.Tables) {
		DataTable destAdded = null;
		if(entityAdds != null)
			destAdded = entityAdds.Tables[dest.TableName];
		object [] buf = new object [dest.Columns.Count];
		for(int i=0; i < dest.Rows.Count;i++) {
			DataRow dr = dest.Rows[i];
			if(dr.RowState == DataRowState.Deleted) {
				#region create new dataset for deleted rows
				// The deletes data set is built lazily on the first deleted row and stays null
				// when nothing is deleted.
				if(entityAdds == null) {
					entityAdds = new DataSet();
					entityAdds.Locale = CultureInfo.InvariantCulture;
					foreach(DataTable origTable in _mgr.ExposedDataSet.Tables) {
						DataTable destTable = origTable.Clone();
						// Remove foreign keys from DataTable.Clone
						for(int nrel=destTable.Constraints.Count-1;nrel >= 0;nrel--) { 
							ForeignKeyConstraint rel = destTable.Constraints[nrel] as ForeignKeyConstraint;
							if(rel != null) {
								destTable.Constraints.RemoveAt(nrel);
							}
						}
						
						// Add table to the dataset
						entityAdds.Tables.Add(destTable);
					}
					entityAdds.Relations.Clear();
					destAdded = entityAdds.Tables[dest.TableName];
				}
				#endregion
			
				#region Copy deleted row into the clone dataset
				for(int j=0;j < dest.Columns.Count;j++)
					buf[j]=dr[j,DataRowVersion.Original];
				destAdded.Rows.Add(buf);
				#endregion
			}
		}
	}

	DataSetChanges enty_adds_updates = new DataSetChanges(changes, entityAdds);

	// Third phase: Get added rows of the diagram views
	foreach(SchemaObjects.TableView dv in _mgr.OwnerDiagram.TableViews) {
		InternalRowset entities = _mgr.FindRowsetForView(dv);
		if(entities.RowsAdded) {
			// get the reference to views, and sequence them by ascending order
			IList views = GetOrderedViews(entities);
			foreach(DataItem di in entities.Rows) {
				EntityDataRow dr = di.CTDataRow;
				if(dr.RowState == DataRowState.Added) {
					bool addit = true;
					object [] keys = new object[views.Count];
					for(int i=0; addit && i < views.Count;i++) {
						ColumnRowsetReference rel = views[i] as ColumnRowsetReference;
						DataTable relTV = rel.Referenced.Storage;
						int row = (int) dr[rel.RowNoOrdinal];
						// An added view row with any unset reference (-1) cannot be described by
						// keys and is skipped.
						if(row == -1) {
							addit = false;
						}
						else {
							object [] mainkey = GetKeyFromDataTable(relTV, row);
							keys[i] = mainkey;
						}
					}
					if(addit) {
						enty_adds_updates.SetDiagramsChange(dv.Name, keys, null);
					}
				}
			}
		} // if it has added rows
	} // for each view

	return enty_adds_updates;
}

/// <summary>
/// Applies saved changes by primary key: updates existing rows, adds rows that came back Added,
/// deletes matches, then rebuilds diagram view rows.
/// </summary>
internal void ApplyChanges(DataSetChanges c) {
	if(c.EntityAddsAndUpdates != null) {
		foreach(DataTable dtbl in c.EntityAddsAndUpdates.Tables) {
			EntityDataTable destTable = (EntityDataTable) _mgr.ExposedDataSet.Tables[dtbl.TableName];
			for(int i=0; i < dtbl.Rows.Count;i++) {
				DataRow dr = dtbl.Rows[i];
				object [] dbKey = GetKeyFromDataTable(dtbl, i);
				DataRow clientItem = destTable.Rows.Find(dbKey);
				if(clientItem != null) {
					clientItem.ItemArray = dr.ItemArray;
				}
				else if(dr.RowState == DataRowState.Added) {
					destTable.RowsetObject.AddRow(dr.ItemArray, false);
				} 
			}
		}
	}
	if(c.EntityDeletes != null) {
		foreach(DataTable dtbl in c.EntityDeletes.Tables) {
			DataTable destTable = _mgr.ExposedDataSet.Tables[dtbl.TableName];
			for(int i=0; i < dtbl.Rows.Count;i++) {
				object [] dbKey = GetKeyFromDataTable(dtbl, i);
				DataRow clientItem = destTable.Rows.Find(dbKey);
				if(clientItem != null) {
					clientItem.Delete();
				}
			}
		}
	}

	ListDictionary diagramAdds = c.DiagEntityAdds;
	if(diagramAdds != null)
		foreach(string name in diagramAdds.Keys) {
			InternalRowset destTableView = _mgr.FindRowsetForView(_mgr.OwnerDiagram.TableViews[name]);
			IList views = GetOrderedViews(destTableView);
			DataTable storage = destTableView.Storage;
			object [] row = new object[storage.Columns.Count];
			IList addedItems = (IList) diagramAdds[name];
			foreach(DataSetChanges.DiagramEntityRow er in addedItems) {
				for(int i=0; i < row.Length;i++)
					row[i] = Convert.DBNull;
				bool everything = true;
				for(int i=0;i < views.Count;i++) {
					ColumnRowsetReference view = views[i] as ColumnRowsetReference;
					DataTable storageView = view.Referenced.Storage;
					object [] mainKey = (object[]) er.MainEntityKeys[i];
					EntityDataRow dbRow = storageView.Rows.Find(mainKey) as EntityDataRow;
					// Keys are placed by position in the ordered references, so this order must
					// match the one used in ExtractChanges.
					if(dbRow != null)
						row[view.RowNoOrdinal] = dbRow.RowNoInRowset;
					else
						everything = false;
				}
				// A view row is added only when every referenced row resolves; partial rows are
				// dropped.
				if(everything) {
					DataItem added = destTableView.AddRow(row, false);
					added.Init();
					destTableView.RowsAdded = true;
				}
			}
		} // for each added item
}

/// <summary>
/// Only references to SimpleEntityRowset are kept, in the order GetIndirectReferences returns.
/// </summary>
private IList GetOrderedViews(InternalRowset relRowset) {

	ArrayList childs = new ArrayList();
	relRowset.GetIndirectReferences(childs, true);

	// Ascending order. These guarantee down to top insertion order
	for(int i=childs.Count-1; i >= 0; i--) {
		RowsetReference current = (RowsetReference) childs[i];
		if(!(current.Referenced is SimpleEntityRowset))
			childs.RemoveAt(i);
	}
	return childs;
}

/// <summary>
/// Reads the primary key values of one row in PrimaryKey column order, as Rows.Find expects.
/// </summary>
object [] GetKeyFromDataTable (DataTable destTable, int row) {
	DataRow firstFindRow = destTable.Rows[row];
	DataColumn [] pks = destTable.PrimaryKey;
	object [] keyBuf = new object[pks.Length];
	// Create a key for this row
	for(int j=0;j < keyBuf.Length;j++)
		keyBuf[j]=firstFindRow[pks[j]];
	return keyBuf;
}

}

} // namespace
