using System;
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data {

	/// <summary>
	/// Base class for writing changed rows of a table back to the database
	/// </summary>
	internal abstract class RowWriterBase {
		protected RemoteUpdater WriterSession;
		protected DbTable TargetTable;
		protected InternalRowset Rowset;
		protected ArrayList Bindings;
		protected Connection ActiveConnection;

		internal abstract void Dispose();

		internal abstract RowEventStatusEnum ProcessRow(DataItem item, UpdateItem updateItem);

		protected FieldMappingCollection FieldMappings = new FieldMappingCollection();
		protected ArrayList PendingItems = new ArrayList();

		internal RowWriterBase(RemoteUpdater WriterSession, DbTable entity, ConnectionCollection substituteConnections) {
			this.WriterSession = WriterSession;
			this.TargetTable = entity;
			ActiveConnection = TargetTable.Connection;
			if (ActiveConnection != null && substituteConnections != null) {
				Connection conn = substituteConnections[ActiveConnection.Name];
				if (conn != null) {
					ActiveConnection = conn;
				}
			}
			Rowset = WriterSession._dataSet.GetInternalRowset(entity);
		}

		internal void AddBinding(RelationMapper updater) {
			if (Bindings == null) {
				Bindings = new ArrayList();
			}
			Bindings.Add(updater);
		}

		/// <summary>
		/// Rows are matched to the table's fields once, on the first call, and the mapping is
		/// reused later.
		/// </summary>
		internal RowEventStatusEnum ProcessPendingRows(ref string error, ref Exception exception, bool addedRows) {
			// initialize list of field mappings
			if (FieldMappings.Count == 0) {
				InitUsedFields();
			}
			// select operations to be done
			PendingItems = new ArrayList();
			SelectItems(addedRows);

			// clean the item update errors - so if an item is to be updated, but
			// some other item in the same rowset produces an error, the item still has
			// no error and can be reported correctly
			int i;
			UpdateItem u;
			DataItem item;
			for (i = 0; i < PendingItems.Count; i++) {
				u = (UpdateItem)PendingItems[i];
				item = u.item;
				// Errors are cleared before any row is written, so an error left on one row cannot
				// stay when another row fails.
				item.UpdateError = "";
			}

			bool isAllSuccessful = true;
			bool ignoreError = false;

			// process the rows
			for (int ind = 0; ind < PendingItems.Count; ind++) {
				UpdateItem updateItem = (UpdateItem)PendingItems[ind];
				DataItem itemToUpdate = updateItem.item;
				RowEventStatusEnum updateResult = ProcessRow(itemToUpdate, updateItem);

				// set item error info
				if (!updateItem.isSuccessful) {
					itemToUpdate.UpdateError = updateItem.errorText;
					isAllSuccessful = false;
					if (updateItem.errorText.Length != 0) {
						// set error message and exception - for first error only
						if (!TextHelper.IsEmpty(error)) {
							// From the second error on, ignoreError is set, and error and
							// exception are then cleared for every later row, so more than one
							// error leaves the outputs empty.
							ignoreError = true;
						}
						else {
							error = updateItem.errorText;
							exception = updateItem.exception;
						}
					}
				}
				if (ignoreError) {
					error = "";
					exception = null;
				}
				// break the loop if no additional items should be processed
				if (updateResult == RowEventStatusEnum.SkipAllRemainingRows) {
					// A handler can stop the batch; the rows left are not processed and keep their
					// cleared errors.
					return RowEventStatusEnum.SkipAllRemainingRows;
				}
			}

			// return result
			if (!isAllSuccessful) {
				return RowEventStatusEnum.ErrorsOccured;
			}
			return RowEventStatusEnum.Continue;
		}

		// searches for the given handler contained in an appended updater
		internal bool HasParentRow(EntityDataRow row, FieldMapping field) {
			RelationMapper updater = GetFieldUpdater(field.Field);
			if (updater == null) {
				return false;
			}

			RelationLink link = updater.FindHandler((DataItem)Rowset.Rows[row.RowNumber]);
			return link != null;
		}

		#region implementation; isolated here by #region - to be less distracting

		private void InitUsedFields() {
			foreach (TableField field in TargetTable.Fields) {
				DbTableField dbField = field as DbTableField;
				if (dbField != null && dbField.DbFieldName.Length != 0) {
					RowsetField fd = WriterSession._dataSet.FindField(TargetTable, dbField);
					RowsetField2 vfd = fd as RowsetField2;
					FieldMapping fieldMapping = new FieldMapping(this, dbField, vfd.FieldNumber, GetFieldUpdater(field) != null);
					FieldMappings.Add(fieldMapping);
				}
			}
		}

		// collects the items to be processed
		private void SelectItems(bool addedRows) {
			int rowsCount = Rowset.Rows.Count;
			// Deleted rows are queued before modified rows; added rows are written in a separate
			// pass.
			if (!addedRows) {
				for (int pos = 0; pos < rowsCount; pos++) {
					if (((DataItem)Rowset.Rows[pos])._rowState == DataRowStateEnum.Deleted) {
						PendingItems.Add(new UpdateItem((DataItem)Rowset.Rows[pos], false, ""));
					}
				}
				for (int pos = 0; pos < rowsCount; pos++) {
					if (((DataItem)Rowset.Rows[pos])._rowState == DataRowStateEnum.Modified &&
						!((DataItem)Rowset.Rows[pos])._rejectingNew) {
						PendingItems.Add(new UpdateItem((DataItem)Rowset.Rows[pos], false, ""));
					}
					// clean the flag
					((DataItem)Rowset.Rows[pos])._rejectingNew = false;
				}
			}
			else {
				for (int pos = 0; pos < rowsCount; pos++) {
					if (((DataItem)Rowset.Rows[pos])._rowState == DataRowStateEnum.Added) {
						PendingItems.Add(new UpdateItem((DataItem)Rowset.Rows[pos], false, ""));
					}
				}
			}
		}

		// returns appended updater for given field
		private RelationMapper GetFieldUpdater(TableField field) {
			if (Bindings == null) {
				return null;
			}
			foreach (RelationMapper uh in this.Bindings) {
				if (uh.TriggerFields.IndexOf(field) != -1) {
					return uh;
				}
			}
			return null;
		}

		#endregion

		internal DbTable Table {
			get {
				return TargetTable;
			}
		}

		internal Connection ConnectionInUse {
			get {
				return ActiveConnection;
			}
		}
	}
}
