/*
 * DataItem joins a storage TableRow (a System.Data.DataRow subclass) with a user-facing C1DataRow,
 * and routes field reads, writes and the edit lifecycle through its owning rowset. Public entry
 * points (IEditableObject, IC1EditableObject) wrap their work in DataAction objects and send any
 * exception to the owning C1DataSet instead of throwing it. The internal Core methods first
 * recurse into the child items found through the rowset's child links at the same row number, then
 * act on the storage row and raise list-change notifications. State shared across a call sequence
 * includes the rowset's editing-row list, the modified-field list, the stored key snapshot and the
 * per-field errors. RowsetTable makes its DataTable build TableRow instances, which carry row
 * numbers, a reference count and a saved value array that is read once a row is deleted.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using C1.Util;
using C1.Util.Localization;
using ADODB;
using DataRow = C1.Data.C1DataRow;

namespace C1.Data {
	/// <summary>
	/// Represents a row of data. A data item object gives a programmer a strongly typed access to
	/// data row field values, as well as provides the set of convenient methods and properties to
	/// perform the data modification and building complex data structures.
	/// </summary>
	public class DataItem: IEditableObject, IC1EditableObject, ICustomTypeDescriptor, IDataErrorInfo {
		/// <summary>
		/// Owning rowset; it supplies the column list, child links, session, culture and change
		/// notifications used throughout.
		/// </summary>
		private RowsetBase rowset;
		/// <summary>
		/// Position of this item in its rowset, starting at the storage row's original number; used
		/// as the index into every child link and in every notification.
		/// </summary>
		private int rowNo;
		private DataRow userRow;
		private TableRow storageRow;
		/// <summary>
		/// True for a row added through AddNew and not yet committed; while set, RowState reports
		/// Detached and cancelling the edit removes the row.
		/// </summary>
		private bool newlyAdded;
		/// <summary>
		/// Set together with newlyAdded and cleared at the end of EndEditCore; decides whether the
		/// end of the edit raises ItemAdded instead of ItemChanged.
		/// </summary>
		private bool addNewPending;
		private bool tempNewlyAdded;
		private bool detached;
		/// <summary>
		/// Per-field error strings indexed by field number, padded with nulls; null when no entry
		/// is set.
		/// </summary>
		private ArrayList fieldErrors;
		/// <summary>
		/// Field numbers changed in the open edit, each at most once; set to null when an edit
		/// starts fresh and when it ends or is cancelled.
		/// </summary>
		private ArrayList modifiedFields;
		private bool modificationRequested;
		/// <summary>
		/// Queue of derived views this new row still has to be inserted into; it is flushed by
		/// ProcessProxyRows.
		/// </summary>
		private ProxyRowList proxyRows;
		private ListDictionary views;
		private bool addedUsingDataAdapter;
		private DataItem targetRowBeforeDelete;
		private object[] pkBeforeDelete;
		private object[] valuesBeforeDelete;
		/// <summary>
		/// Key values captured when editing starts; ProcessStoredPkChanged passes them to the
		/// events object with the new values and then clears them.
		/// </summary>
		private object[] storedPk;

		/// <summary>
		/// Row number is taken from the storage row, so that row must already carry its original
		/// number when the item is built.
		/// </summary>
		internal DataItem(RowsetBase ownerRowset, TableRow tableRow, DataRow dataRow) {
			rowset = ownerRowset;
			rowNo = tableRow.OriginalRowNo();
			userRow = dataRow;
			storageRow = tableRow;
		}

		#region ICustomTypeDescriptor
		/// <summary>
		/// Only the property list is meaningful in this descriptor; attributes are empty and the
		/// other members return null.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes() {
			return new AttributeCollection(new Attribute[0]);
		}

		string ICustomTypeDescriptor.GetClassName() {
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName() {
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter() {
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() {
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() {
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) {
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() {
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) {
			return null;
		}

		/// <summary>
		/// Descriptors come from the rowset's item list, so every item of one rowset exposes the
		/// same properties.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() {
			return rowset.GetItems().GetItemProperties(null);
		}

		/// <summary>
		/// The attribute filter is ignored; the result is the same as for the parameterless
		/// overload.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) {
			return rowset.GetItems().GetItemProperties(null);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) {
			return this;
		}
		#endregion ICustomTypeDescriptor

		#region IEditableObject
		void IEditableObject.BeginEdit() {
			BeginEditCore(true);
		}

		/// <summary>
		/// While the rowset is already editing, a BeginEdit call only records this item as pending.
		/// Detached and deleted rows, and rows that already hold a Proposed version (edit already
		/// open), are left alone, so repeated BeginEdit calls do nothing. Errors from the operation
		/// are reported, not thrown, and only the IEditableObject path makes the item current.
		/// </summary>
		internal void BeginEditCore(bool beginEdit) {
			if (beginEdit && rowset.GetIsEditing()) {
				rowset.SetPendingItem(this);
				return;
			}
			DataRowStateEnum state = RowState;
			if (Detached || state == DataRowStateEnum.Detached) {
				return;
			}
			if (state == DataRowStateEnum.Deleted) {
				return;
			}
			if (storageRow.HasVersion(DataRowVersion.Proposed)) {
				return;
			}
			try	{
				DataAction action = new BeginEditOperation(this, ChangeReason.Request);
				action.Execute();
			} catch(Exception ex) {
				ReportError(ex);
			}
			if (beginEdit) {
				rowset.SetCurrentItem(this);
			}
		}

		/// <summary>
		/// Order matters: the field list is reset only when no edit is open, the key is captured
		/// before the storage edit begins, children are started before this row, and the item is
		/// added to the editing list once.
		/// </summary>
		internal void StartEditing() {
			EnsureAttached();
			if (!storageRow.HasVersion(DataRowVersion.Proposed)) {
				modifiedFields = null;
			}
			// The key must be captured before storageRow.BeginEdit, so that ProcessStoredPkChanged
			// can later pass the old key along with the new values.
			StorePkValueDefault();
			DataItem childItem;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				childItem = link.GetRowAt(rowNo);
				if (childItem != null) {
					childItem.StartEditing();
				}
			}
			if (rowset.GetEditingRows().IndexOf(this) == -1) {
				rowset.GetEditingRows().Add(this);
			}
			if (!storageRow.HasVersion(DataRowVersion.Proposed)) {
				storageRow.BeginEdit();
			}
		}

		/// <summary>
		/// Nothing is done without a Proposed version, meaning no edit is open. A new row takes the
		/// commit path; an existing row runs the end-edit operation.
		/// </summary>
		void IEditableObject.EndEdit() {
			try	{
				EnsureAttached();
				if (!storageRow.HasVersion(DataRowVersion.Proposed)) {
					return;
				}
				if (RowState == DataRowStateEnum.Deleted) {
					return;
				}
				if (newlyAdded) {
					CommitNewRow();
				} else	{
					DataAction action = new EndEditOperation(this, ChangeReason.Request);
					action.Execute();
				}
			} catch(Exception ex) {
				ReportError(ex);
			}
		}

		internal void CommitNewRow() {
			DataAction action = new CommitNewRowOperation(this, ChangeReason.Request, false);
			action.Execute();
		}

		/// <summary>
		/// Children are ended first, then this row. wasModified is read before storageRow.EndEdit
		/// changes the row state, and it later decides both AcceptChanges and OnItemChanged.
		/// </summary>
		internal void EndEditCore(RowsetBase source, DataItem sourceItem, RowBinding binding) {
			EnsureAttached();
			DataItem childItem;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				childItem = link.GetRowAt(rowNo);
				if (childItem != null) {
					childItem.EndEditCore(source, sourceItem, link);
				}
			}
			bool notifyAddNew, wasModified;
			{
				bool notify = addNewPending && (rowset.GetSession().NotificationMode & ListChangedFlags.NotifyAddNewTwice) != 0;
				notifyAddNew = notify;
				bool modified = Modified;
				wasModified = modified;
				if (storageRow.HasVersion(DataRowVersion.Proposed)) {
					// Derived views listening on changed stored columns are suspended before the
					// storage edit ends. For example, if field 2 is in modifiedFields with a
					// proposed value "b" and a current value "a", each listener of column 2 is
					// suspended; during a pending add every listener of a modified field is
					// suspended.
					if (modifiedFields != null && storageRow.HasVersion(DataRowVersion.Current)) {
						foreach(int fieldNo in modifiedFields) {
							StoredColumnField field = rowset.GetColumnList().GetItem(fieldNo) as StoredColumnField;
							if (field != null && field.Listeners() != null) {
								foreach(DerivedView listener in field.Listeners()) {
									if (addNewPending || !storageRow[field.ColumnIndex(), DataRowVersion.Proposed].Equals(storageRow[field.ColumnIndex(), DataRowVersion.Current])) {
										listener.SetSuspended(true);
									}
								}
							}
						}
					}
					// The session brackets the storage EndEdit; the finally block ends the bracket
					// even when EndEdit throws.
					rowset.GetSession().BeginRowChanging(storageRow);
					try	{
						storageRow.EndEdit();
					} finally {
						rowset.GetSession().EndRowChanging();
					}
					// ItemChanged is sent only when ItemAdded will not be, the session mode asks
					// for NotifyEndEdit, and the row was in modification mode.
					if (!notifyAddNew && (rowset.GetSession().NotificationMode & ListChangedFlags.NotifyEndEdit) != 0 && ModificationMode) {
						rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, source, sourceItem, null, binding);
					}
					// An edit that changed nothing is accepted at once, so the row stays Unchanged
					// instead of staying marked as edited.
					if (!wasModified) {
						storageRow.AcceptChanges();
					}
				}
				{
					// For a pending add, one ItemAdded notification replaces ItemChanged, and then
					// every listener of a modified field is suspended without comparing values.
					if (notifyAddNew) {
						rowset.NotifyChange(ListChangedType.ItemAdded, rowNo, ChangeOrigin.b, source, sourceItem, null, binding);
						if (modifiedFields != null) {
							foreach(int fieldNo in modifiedFields) {
								StoredColumnField field = rowset.GetColumnList().GetItem(fieldNo) as StoredColumnField;
								if (field != null && field.Listeners() != null) {
									foreach(DerivedView listener in field.Listeners()) {
										listener.SetSuspended(true);
									}
								}
							}
						}
					}
					// After this point the item leaves the editing list, its field list and
					// request flag are cleared, the key change is passed on, and the rowset hears
					// of the change only when the row was modified.
					addNewPending = false;
					ClearEditState();
					ProcessStoredPkChanged();
					if (wasModified) {
						rowset.OnItemChanged(this);
					}
				}
			}
		}

		internal void ClearEditState() {
			int index = rowset.GetEditingRows().IndexOf(this);
			if (index != -1) {
				rowset.GetEditingRows().RemoveAt(index);
			}
			modifiedFields = null;
			modificationRequested = false;
		}

		/// <summary>
		/// Deleted rows cannot be cancelled; any failure of the cancel operation is reported to the
		/// data set.
		/// </summary>
		void IEditableObject.CancelEdit() {
			try	{
				if (RowState == DataRowStateEnum.Deleted) {
					return;
				}
				DataAction action = new CancelEditOperation(this, ChangeReason.Request);
				action.Execute();
			} catch(Exception ex) {
				ReportError(ex);
			}
		}

		/// <summary>
		/// Children are cancelled in reverse link order before this row.
		/// </summary>
		internal void CancelEditCore(RowsetBase source, DataItem sourceItem, RowBinding binding) {
			for (int i = rowset.GetChildLinks().Count - 1; i >= 0; i--) {
				RowBinding link = (RowBinding) rowset.GetChildLinks()[i];
				DataItem childItem = link.GetRowAt(rowNo);
				if (childItem != null) {
					childItem.CancelEditCore(source, sourceItem, link);
				}
			}
			// A new row keeps its field errors, because the row itself is about to be removed.
			if (!newlyAdded) {
				ClearFieldErrors();
			}
			// In a rowset that is not its own storage rowset, only the item the cancel started
			// from goes on past its children.
			if (!object.ReferenceEquals(rowset.StorageRowset, rowset) && !object.ReferenceEquals(sourceItem, this)) {
				return;
			}
			// A new row first flushes its pending proxy inserts, then is removed from the rowset
			// at its row number.
			if (newlyAdded) {
				ProcessProxyRows();
				rowset.RemoveItemAt(rowNo);
			} else {
				EnsureAttached();
				// An item that is not in the editing list has no open edit, so nothing is rolled
				// back.
				if (rowset.GetEditingRows().IndexOf(this) == -1) {
					return;
				}
				bool wasInModification = ModificationMode;
				ClearEditState();
				storageRow.CancelEdit();
				if (wasInModification) {
					rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, source, sourceItem, null, binding);
				}
				// An edit is reopened at once, so after a cancel the row is again in edit mode
				// with a fresh key snapshot.
				StartEditing();
			}
		}

		internal void ResetStorage() {
			storageRow.IncrementRefCount();
		}

		/// <summary>
		/// Runs at most once per edit because modificationRequested stays set until ClearEditState.
		/// A read-only rowset raises DisabledOperationException, which is caught and reported; an
		/// edit is opened first when none is open.
		/// </summary>
		void IC1EditableObject.RequestModification() {
			try	{
				if (modificationRequested) {
					return;
				}
				if (rowset.IsReadOnly()) {
					throw new DisabledOperationException(rowset.GetExtendedTable(), OperationEnum.Modify);
				}
				if (!storageRow.HasVersion(DataRowVersion.Proposed)) {
					((IEditableObject) this).BeginEdit();
				}
				DataAction action = new RequestModificationOperation(this, ChangeReason.Request);
				action.Execute();
			} catch(Exception ex) {
				ReportError(ex);
			}
		}

		/// <summary>
		/// Read-only rowsets are ignored silently. The flag is set on this item and passed to
		/// children only through links that are not read-only.
		/// </summary>
		internal void EnterModificationMode() {
			if (rowset.IsReadOnly()) {
				return;
			}
			EnsureAttached();
			modificationRequested = true;
			DataItem childItem;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				if (!link.IsReadOnly()) {
					childItem = link.GetRowAt(rowNo);
					if (childItem != null) {
						childItem.EnterModificationMode();
					}
				}
			}
		}
		#endregion IEditableObject

		#region IDataErrorInfo
		/// <summary>
		/// Returns this row's error or, when that is empty, the first non-empty error of a child
		/// row.
		/// </summary>
		string IDataErrorInfo.Error {
			get { 
				return RowError; 
			}
		}

		/// <summary>
		/// Per-column errors are read from the user row, not from fieldErrors.
		/// </summary>
		string IDataErrorInfo.this[string columnName] {
			get {
				return UserRowObj.GetFieldError(columnName);
			}
		}
		#endregion IDataErrorInfo

		/// <summary>
		/// Gets the C1DataRow object represented by this data item.
		/// </summary>
		[LocalizedDescription("DataItem.DataRow", "Gets the C1DataRow object represented by this data item.")]
		public DataRow DataRow {
			get {
				return userRow;
			}
		}
		
		/// <summary>
		/// Provides access to the field value by the field index within a data item.
		/// </summary>
		public object this[int fieldIndex] {
			get {
				return GetCurrentValue(fieldIndex);
			}
			set {
				SetValue(fieldIndex, value);
			}
		}

		/// <summary>
		/// Provides access to the field value by the field name within a data item.
		/// </summary>
		public object this[string fieldName] {
			get {
				EntityItem field = rowset.GetColumnList().GetItemByName(fieldName);
				return GetCurrentValue(field.GetIndex());
			}
			set {
				EntityItem field = rowset.GetColumnList().GetItemByName(fieldName);
				SetValue(field.GetIndex(), value);
			}
		}

		/// <summary>
		/// Versioned reads are strict and honour the requested version, unlike the public indexers.
		/// </summary>
		internal object this[int fieldNo, DataRowVersionEnum version] {
			get {
				return GetValueInternal(fieldNo, true, version, true);
			}
		}

		internal object this[string fieldName, DataRowVersionEnum version] {
			get {
				EntityItem field = rowset.GetColumnList().GetItemByName(fieldName);
				return GetValueInternal(field.GetIndex(), true, version, true);
			}
		}

		internal bool AddedUsingDataAdapter {
			get {
				return addedUsingDataAdapter;
			}
			set {
				addedUsingDataAdapter = value;
			}
		}

		/// <summary>
		/// Returns the state of the data row with respect to all modifications (Added, Deleted,
		/// Modified, or Unchanged).
		/// </summary>
		public DataRowStateEnum RowState {
			// A newly added row reports Detached even when its storage row is Added.
			get {
				if (newlyAdded) {
					return DataRowStateEnum.Detached;
				}
				DataRowState state = storageRow.RowState;
				if (state == DataRowState.Added) {
					return DataRowStateEnum.Added;
				}
				if (state == DataRowState.Deleted) {
					return DataRowStateEnum.Deleted;
				}
				if (state == DataRowState.Detached) {
					return DataRowStateEnum.Detached;
				}
				// The row counts as Modified when any linked child is Added or Modified; otherwise
				// it reports its own storage row's state.
				foreach(RowBinding link in rowset.GetChildLinks()) {
					DataItem childItem = link.GetRowAt(rowNo);
					if (childItem != null) {
						DataRowStateEnum childState = childItem.RowState;
						if (childState == DataRowStateEnum.Modified || childState == DataRowStateEnum.Added) {
							return DataRowStateEnum.Modified;
						}
					}
				}
				return DataRowEnumConverter.DataRowStateToEnum(state);
			}
		}

		internal RowsetBase Rowset {
			get {
				return rowset;
			}
		}

		internal int RowNo {
			get {
				return rowNo;
			}
			set {
				rowNo = value;
			}
		}

		internal bool Detached {
			get {
				return detached;
			}
		}

		internal TableRow StorageRow {
			get {
				return storageRow;
			}
		}

		internal DataRow UserRowObj {
			get {
				return userRow;
			}
		}

		/// <summary>
		/// Setting true also marks an add as pending; setting false leaves addNewPending unchanged,
		/// so the ItemAdded notification can still follow.
		/// </summary>
		internal bool NewlyAdded {
			get {
				return newlyAdded;
			}
			set {
				newlyAdded = value;
				if (newlyAdded) {
					addNewPending = true;
				}
			}
		}

		internal bool TempNewlyAdded {
			get {
				return tempNewlyAdded;
			}
			set {
				tempNewlyAdded = value;
			}
		}

		/// <summary>
		/// This row's own error comes first, then the first non-empty child error in link order;
		/// the result is "" when none is set.
		/// </summary>
		internal string RowError {
			get {
				string error = storageRow.RowError;
				if (!DbValueHelper.IsNullOrEmptyValue(error)) {
					return error;
				}
				foreach(RowBinding link in rowset.GetChildLinks()) {
					DataItem childItem = link.GetRowAt(rowNo);
					if (childItem != null) {
						error = childItem.RowError;
						if (!DbValueHelper.IsNullOrEmptyValue(error)) {
							return error;
						}
					}
				}
				return "";
			}
			// null is stored as "". Error tracking is updated on every set, but ItemChanged is
			// raised only when the text actually changed.
			set {
				if (value == null) {
					value = "";
				}
				bool changed;
				{
					bool differs = value != storageRow.RowError;
					changed = differs;
					storageRow.RowError = value;
					rowset.TrackRowError(this, false);
					if (changed) {
						rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, rowset, this, null, null);
					}
				}	
			}
		}

		internal ArrayList FieldErrors {
			get {
				return fieldErrors;
			}
		}

		internal ArrayList ModifiedFields {
			get {
				return modifiedFields;
			}
		}

		/// <summary>
		/// True once a modification was requested or any field was changed in the open edit.
		/// </summary>
		internal bool ModificationMode {
			get {
				return modificationRequested || modifiedFields != null && modifiedFields.Count != 0;
			}
		}

		/// <summary>
		/// Unlike ModificationMode, this is also true whenever the storage row is not Unchanged,
		/// for example Added or Modified.
		/// </summary>
		internal bool Modified {
			get {
				return (storageRow.RowState != DataRowState.Unchanged || (modifiedFields != null && modifiedFields.Count != 0));
			}
		}

		internal ProxyRowList ProxyRows {
			get {
				return proxyRows;
			}
		}

		internal DataItem TargetRowBeforeDelete {
			get {
				return targetRowBeforeDelete;
			}
		}

		internal int StaticRefCount {
			get {
				return storageRow.StaticRefCount();
			}
		}

		/// <summary>
		/// Deleted rows are served from the value array saved by OnPreDelete, because reading the
		/// current value of a deleted System.Data.DataRow throws.
		/// </summary>
		internal object GetValueInternal(int fieldNo, bool useVersion, DataRowVersionEnum version, bool strict) {
			EnsureAttached();
			EntityItem field = rowset.GetColumnList().GetItem(fieldNo);
			if (RowState == DataRowStateEnum.Deleted && storageRow.Values() != null) {
				return storageRow.Values()[fieldNo];
			}
			return field.GetValue(this, useVersion, version, strict, true);
		}

		/// <summary>
		/// A value of the exact field type is returned as is; DBNull becomes the type's default
		/// value; anything else is converted with the rowset's culture.
		/// </summary>
		internal object GetConvertedValue(int fieldNo, bool useVersion, DataRowVersionEnum version, bool strict) {
			EnsureAttached();
			EntityItem field = rowset.GetColumnList().GetItem(fieldNo);
			object value = field.GetValue(this, useVersion, version, strict, true);
			if (value.GetType() == field.GetDataType()) {
				return value;
			}
			if (value == Convert.DBNull) {
				return DbValueHelper.GetDefaultValue(field.GetDataType());
			}
			DbValueHelper.ConvertValue(ref value, field.GetDataType(), rowset.GetCulture());
			return value;
		}

		/// <summary>
		/// Read-only rowsets throw. For string fields, trailing NUL characters are trimmed, so
		/// "abc\0\0" becomes "abc". The value is converted to the field type, and a value equal to
		/// the current one changes nothing, so no action runs and no notification is raised.
		/// </summary>
		internal void SetValue(int fieldNo, object value) {
			EnsureAttached();
			if (rowset.IsReadOnly()) {
				throw new DisabledOperationException(rowset.GetExtendedTable(), OperationEnum.Modify);
			}
			EntityItem field = rowset.GetColumnList().GetItem(fieldNo);
			if (field.GetDataType() == typeof(string) && value.GetType() == typeof(string)) {
				string text = (string) value;
				if (text.Length != 0 && text[text.Length - 1] == '\0') {
					value = text.TrimEnd('\0');
				}
			}
			DbValueHelper.ConvertValue(ref value, field.GetDataType(), rowset.GetCulture());
			if (GetCurrentValue(fieldNo).Equals(value)) {
				return;
			}
			if (!newlyAdded && field.s()) {
				throw new DisabledOperationException(rowset.GetExtendedTable(), OperationEnum.Modify);
			}
			DataAction action = new FieldChangeAction(this, fieldNo, value, ChangeReason.Request);
			action.Execute();
		}

		internal object GetCurrentValue(int fieldNo) {
			return GetValueInternal(fieldNo, false, DataRowVersionEnum.Current, true);
		}

		/// <summary>
		/// Children are handled first. Only an attached, Unchanged row is touched, and a read-only
		/// rowset throws. An open edit is ended and begun again, so it stays open; otherwise an
		/// empty BeginEdit/EndEdit pair runs.
		/// </summary>
		internal void ChangeSource() {
			DataItem childItem;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				childItem = link.GetRowAt(rowNo);
				if (childItem != null) {
					childItem.ChangeSource();
				}
			}
			if (!Detached && storageRow.RowState == DataRowState.Unchanged) {
				if (rowset.IsReadOnly()) {
					throw new DisabledOperationException(rowset.GetExtendedTable(), (DataField) null, userRow, OperationEnum.Modify, OperationEnum.None);
				}
				if (storageRow.HasVersion(DataRowVersion.Proposed)) {
					storageRow.EndEdit();
					storageRow.BeginEdit();
					return;
				}
				storageRow.BeginEdit();
				storageRow.EndEdit();
			}
		}

		/// <summary>
		/// The field's error is cleared before the user row sees the change; val is passed by
		/// reference, so the user row can replace the incoming value.
		/// </summary>
		protected internal virtual void OnPreFieldChanged(int fieldNo, ref object val) {
			EnsureAttached();
			SetFieldError(fieldNo, "");
			userRow.OnPreFieldChanged(fieldNo, ref val);
		}

		protected internal virtual void OnPostFieldChanged(int fieldNo, object val, object oldVal) {
			EnsureAttached();
			userRow.OnPostFieldChanged(fieldNo, val, oldVal);
		}

		protected internal virtual void OnAfterChanges() {
			EnsureAttached();
			userRow.OnAfterChanges();
		}

		protected internal virtual void OnPreBeginEdit() {
			EnsureAttached();
			userRow.OnPreBeginEdit();
		}

		protected internal virtual void OnPostBeginEdit() {
			EnsureAttached();
			userRow.OnPostBeginEdit();
		}

		protected internal virtual void OnPreEndEdit(bool modified) {
			EnsureAttached();
			userRow.OnPreEndEdit(modified);
		}

		protected internal virtual void OnPostEndEdit(bool modified) {
			EnsureAttached();
			userRow.OnPostEndEdit(modified);
		}

		protected internal virtual void OnPreCancelEdit() {
			EnsureAttached();
			userRow.OnPreCancelEdit();
		}

		protected internal virtual void OnPostCancelEdit() {
			EnsureAttached();
			userRow.OnPostCancelEdit();
		}

		protected internal virtual void OnPreEndAddNew() {
			EnsureAttached();
			userRow.OnPreEndAddNew();
		}

		protected internal virtual void OnPostEndAddNew() {
			EnsureAttached();
			userRow.OnPostEndAddNew();
		}

		protected internal virtual void OnPreFirstChange() {
			EnsureAttached();
			userRow.OnPreFirstChange();
		}

		protected internal virtual void OnPostFirstChange() {
			EnsureAttached();
			userRow.OnPostFirstChange();
		}

		protected internal virtual void OnPostAddNew(DataItem parentRow) {
			EnsureAttached();
			userRow.OnPostAddNew(parentRow);
		}

		/// <summary>
		/// The current item array is saved into the storage row before deletion, so
		/// GetValueInternal can still answer for the deleted row.
		/// </summary>
		protected internal virtual void OnPreDelete() {
			storageRow.Values(userRow.ItemArray);
			EnsureAttached();
			userRow.OnPreDelete();
		}

		protected internal virtual void OnPostDelete(object[] values) {
			userRow.OnPostDelete(values);
		}

		protected internal virtual void OnGetChildRows(ref ArrayList list, string relationName) {
			userRow.OnGetChildRows(ref list, relationName);
		}

		protected internal virtual DataRow OnGetParentRow(string relationName) {
			return userRow.OnGetParentRow(relationName);
		}

		/// <summary>
		/// Unlike BeginEdit, this runs the force-edit operation without the detached, deleted or
		/// open-edit checks.
		/// </summary>
		internal void ForceEdit() {
			EnsureAttached();
			DataAction action = new ForceEditOperation(this, ChangeReason.Request);
			action.Execute();
		}

		/// <summary>
		/// With no child links, only this storage row is checked. With child links, only the
		/// children are checked, and every one must exist and hold the version: for two links whose
		/// second child is missing, the result is false.
		/// </summary>
		internal bool HasVersionRecursive(DataRowVersionEnum version) {
			EnsureAttached();
			if (rowset.GetChildLinks().Count == 0) {
				return storageRow.HasVersion(DataRowEnumConverter.DataRowVersionFromEnum(version));
			}
			foreach(RowBinding link in rowset.GetChildLinks()) {
				DataItem childItem = link.GetRowAt(rowNo);
				if (childItem == null || !childItem.HasVersionRecursive(version)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The session stays locked across this row and all children and is unlocked in finally,
		/// even when AcceptChanges throws.
		/// </summary>
		internal void AcceptChangesRecursive() {
			rowset.GetSession().LockSession();
			try	{
				EnsureAttached();
				storageRow.AcceptChanges();
				DataItem childItem;
				foreach(RowBinding link in rowset.GetChildLinks()) {
					childItem = link.GetRowAt(rowNo);
					if (childItem != null) {
						childItem.AcceptChangesRecursive();
					}
				}
			} finally {
				rowset.GetSession().UnlockSession();
			}
		}

		/// <summary>
		/// Restores a deleted or detached row. A row that is Added or Detached in storage but was
		/// not flagged detached is copied back through CopyRow instead.
		/// </summary>
		internal void InsertOrRestore() {
			rowset.GetSession().LockSession();
			try	{
				bool wasDetached = detached;
				ClearDetachedFlag();
				if ((storageRow.RowState == DataRowState.Detached || storageRow.RowState == DataRowState.Added) && !wasDetached) {
					rowset.CopyRow(rowset, rowNo, true, true);
					return;
				}
				// A diagram row first restores the entity row it pointed to before deletion.
				if (rowset is SimpleDiagramEntityRowset) {
					SimpleDiagramEntityRowset diagramRowset = (SimpleDiagramEntityRowset) rowset;
					SimpleEntityRowset entityRowset = (SimpleEntityRowset) diagramRowset.SimpleEntityRef.Target();
					if (entityRowset != null && targetRowBeforeDelete != null) {
						targetRowBeforeDelete.InsertOrRestore();
					}
				}
				// A flagged row with changes goes back to its old position, clamped to the item
				// count: rowNo 7 with 5 items is inserted at 5.
				if (wasDetached && RowState != DataRowStateEnum.Unchanged) {
					if (rowNo > rowset.GetItems().Count) {
						rowNo = rowset.GetItems().Count;
					}
					rowset.GetItems().Insert(rowNo, this);
					RejectChangesCore(rowset, this, null);
					// In an entity rowset, indexed bindings that point at positions at or after
					// the restored row are moved up by one, and the row numbers of the items after
					// it are bumped to match.
					if (rowset is SimpleEntityRowset) {
						for (int i = 0; i < rowset.GetLinks().Count; i++) {
							IndexedRowBinding binding = rowset.GetLinks()[i] as IndexedRowBinding;
							if (binding != null) {
								RowsetBase source = binding.Source();
								for (int j = 0; j < source.GetItems().Count; j++) {
									DataItem item = source.GetItems()[j] as DataItem;
									int targetIndex = (int) item.StorageRow[binding.KeyColumn()];
									if (targetIndex >= RowNo) {
										item.StorageRow[binding.KeyColumn()] = targetIndex + 1;
									}
								}
							}
						}
						for (int i = RowNo + 1; i < rowset.GetItems().Count; i++) {
							DataItem item = (DataItem) rowset.GetItems()[i];
							rowset.SetRowNo(i, item.RowNo + 1);
						}
					} else {
						// In a diagram rowset, the key column of the binding from the entity
						// rowset is pointed back at the restored target row's number.
						SimpleDiagramEntityRowset diagramRowset = (SimpleDiagramEntityRowset) rowset;
						SimpleEntityRowset entityRowset = (SimpleEntityRowset) diagramRowset.SimpleEntityRef.Target();
						for (int i = 0; i < entityRowset.GetLinks().Count; i++) {
							IndexedRowBinding binding = entityRowset.GetLinks()[i] as IndexedRowBinding;
							if (binding != null && object.ReferenceEquals(binding.Source(), diagramRowset)) {
								StorageRow[binding.KeyColumn()] = targetRowBeforeDelete.RowNo;
								break;
							}
						}
						for (int i = RowNo + 1; i < rowset.GetItems().Count; i++) {
							DataItem item = (DataItem) rowset.GetItems()[i];
							rowset.SetRowNo(i, item.RowNo + 1);
						}
					}
				} else {
					RejectChangesCore(rowset, this, null);
				}
			} finally {
				rowset.GetSession().UnlockSession();
			}
		}

		/// <summary>
		/// The own storage row is rolled back before the children, and each level raises its own
		/// ItemChanged.
		/// </summary>
		internal void RejectChangesCore(RowsetBase source, DataItem sourceItem, RowBinding binding) {
			storageRow.RejectChanges();
			DataItem childItem;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				childItem = link.GetRowAt(rowNo);
				if (childItem != null) {
					childItem.RejectChangesCore(source, sourceItem, link);
				}
			}
			rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, source, sourceItem, null, binding);
		}

		internal void CommitDelete() {
			DataAction action = new DeleteOperation(this, ChangeReason.Request);
			action.Execute();
		}

		internal object[] PKBeforeDelete {
			get {
				return pkBeforeDelete;
			}
			set {
				pkBeforeDelete = value;
			}
		}

		internal object[] ValuesBeforeDelete {
			get {
				return valuesBeforeDelete;
			}
			set {
				valuesBeforeDelete = value;
			}
		}

		internal void StorePkValueDefault() {
			StorePKValue(DataRowVersionEnum.Default);
		}
		
		/// <summary>
		/// Runs only when the rowset has events, and never for Detached or Deleted rows. Only the
		/// first snapshot is kept, so nested edit starts do not overwrite it.
		/// </summary>
		protected internal virtual void StorePKValue(DataRowVersionEnum version) {
			if (!Rowset.HasEvents()) {
				return;
			}
			switch (RowState) {
			case DataRowStateEnum.Detached:
			case DataRowStateEnum.Deleted:
				break;
			default:
				if (storedPk == null) {
					storedPk = Rowset.GetRowValues(RowNo, version);
				}
				break;
			}
		}

		/// <summary>
		/// The old and new key values go to UpdateKey only for rows still present. The finally
		/// block drops the snapshot, so each snapshot is used at most once, even when UpdateKey
		/// throws.
		/// </summary>
		protected internal virtual void ProcessStoredPkChanged() {
			if (!Rowset.HasEvents() || storedPk == null) {
				return;
			}
			try	{
				DataRowStateEnum state = RowState;
				switch (state) {
				case DataRowStateEnum.Detached:
				case DataRowStateEnum.Deleted:
					break;
				default:
					object[] values = Rowset.GetRowValues(RowNo);
					if (values != null && values.Length > 0) {
						Rowset.Events().UpdateKey(storedPk, values);
					}
					break;
				}
			} finally {
				storedPk = null;
			}
		}

		/// <summary>
		/// A diagram row remembers its entity target, so InsertOrRestore can bring it back. Each
		/// table source of the extended table is then told that the row is leaving.
		/// </summary>
		internal void DeleteRow() {
			if (!rowset.AllowDelete2()) {
				throw new DisabledOperationException(rowset.GetExtendedTable(), OperationEnum.Delete);
			}
			EnsureAttached();
			if (rowset is SimpleDiagramEntityRowset) {
				SimpleDiagramEntityRowset diagramRowset = (SimpleDiagramEntityRowset) rowset;
				int targetIndex = rowset.FindRow(diagramRowset.SimpleEntityRef.Target(), rowNo);
				targetRowBeforeDelete = (DataItem) diagramRowset.SimpleEntityRef.Target().GetItems()[targetIndex];
			}
			rowset.CopyRow(rowset, rowNo, false, false);
			foreach(BaseDataTableSource tableSource in rowset.GetExtendedTable().DataTableSources) {
				tableSource.ProcessLeavingRow();
			}
		}

		/// <summary>
		/// null is treated as "". With no list, an empty error changes nothing. The list is padded
		/// with nulls up to the field: fieldNo 3 on an empty list gives 4 entries. An error equal
		/// to the user row's current one changes nothing; otherwise the list is dropped when every
		/// entry is null, and tracking and notification follow.
		/// </summary>
		internal void SetFieldError(int fieldNo, string error) {
			if (error == null) {
				error = "";
			}
			if (fieldErrors == null) {
				if (error.Length == 0) {
					return;
				}
				fieldErrors = new ArrayList();
			}
			while (fieldNo >= fieldErrors.Count) {
				fieldErrors.Add(null);
			}
			if (error == userRow.GetFieldError(fieldNo)) {
				return;
			}
			fieldErrors[fieldNo] = error;
			bool hasErrors = false;
			for (int i = 0; !hasErrors && i < fieldErrors.Count; i++) {
				if (fieldErrors[i] != null) {
					hasErrors = true;
				}
			}
			if (!hasErrors) {
				fieldErrors = null;
			}
			rowset.TrackRowError(this, false);
			rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, rowset, this, null, null);
		}

		/// <summary>
		/// Unlike SetFieldError, this always notifies, even when no errors were set.
		/// </summary>
		internal void ClearFieldErrors() {
			fieldErrors = null;
			rowset.TrackRowError(this, true);
			rowset.NotifyChange(ListChangedType.ItemChanged, rowNo, ChangeOrigin.b, rowset, this, null, null);
		}

		/// <summary>
		/// Error tracking is updated only when keepErrors is false.
		/// </summary>
		internal void SetDetached(bool keepErrors) {
			detached = true;
			if (!keepErrors) {
				rowset.TrackRowError(this, true);
			}
		}

		internal void ClearDetachedFlag() {
			detached = false;
		}

		/// <summary>
		/// Each queued view gets this row at its stored position, and its entries are removed until
		/// the queue is empty. Both add flags are cleared in every case, so the row then counts as
		/// committed.
		/// </summary>
		internal void ProcessProxyRows() {
			if (newlyAdded && proxyRows != null) {
				while(proxyRows.Count != 0) {
					ProxyEntry entry = (ProxyEntry) proxyRows[0];
					entry.GetRowset().InsertRow(this, entry.GetRowNo());
					RemoveProxyRow(entry.GetRowset());
				}
			}
			newlyAdded = false;
			tempNewlyAdded = false;
		}

		internal void EnsureAttached() {
		}

		/// <summary>
		/// Field numbers are recorded only while an edit is open, and each number at most once.
		/// </summary>
		internal void TrackModifiedField(int fieldNo) {
			if (storageRow.HasVersion(DataRowVersion.Proposed)) {
				if (modifiedFields == null) {
					modifiedFields = new ArrayList();
				}
				if (modifiedFields.IndexOf(fieldNo) == -1) {
					modifiedFields.Add(fieldNo);
				}
			}
		}
		/// <summary>
		/// The queue is created on first use.
		/// </summary>
		internal void AddProxyRow(DerivedView view, int index) {
			if (proxyRows == null) {
				proxyRows = new ProxyRowList();
			}
			proxyRows.Enqueue(view, this, index);
		}
		internal void RemoveProxyRow(DerivedView view) {
			proxyRows.RemoveForRowset(view);
		}
		/// <summary>
		/// Views are kept by name and created lazily; a lookup returns null when none are
		/// registered.
		/// </summary>
		internal InternalView GetView(string name) {
			if (views == null) {
				return null;
			}
			return views[name] as InternalView;
		}
		/// <summary>
		/// ListDictionary.Add throws ArgumentException when the name is already registered.
		/// </summary>
		internal void AddView(string name, InternalView view) {
			if (views == null) {
				views = new ListDictionary();
			}
			views.Add(name, view);
		}
		/// <summary>
		/// Commits the added rows of every view registered on this item.
		/// </summary>
		internal void ResetViews() {
			if (views != null) {
				foreach(InternalView view in views.Values) {
					view.CommitAddedRows();
				}
			}
		}

		/// <summary>
		/// Returns the first related row found, in child-link order.
		/// </summary>
		internal DataItem FindRelatedRow(RowBinding binding) {
			foreach(RowBinding link in rowset.GetChildLinks()) {
				DataItem relatedItem = link.FindRelatedRow(this, binding);
				if (relatedItem != null) {
					return relatedItem;
				}
			}
			return null;
		}

		internal bool IsRelatedTo(RowBinding binding, int index) {
			foreach(RowBinding link in rowset.GetChildLinks()) {
				if (link.MatchesRow(this, binding, index)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Visits every child link, even after a match is found.
		/// </summary>
		internal bool HasChildRowChanges() {
			bool result = false;
			foreach(RowBinding link in rowset.GetChildLinks()) {
				if (link.HasRowMatch(this)) {
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// When the table has no data set, the exception is dropped.
		/// </summary>
		private void ReportError(Exception ex) {
			C1DataSet dataSet = rowset.GetExtendedTable().DataSet;
			if (dataSet != null) {
				dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, ex);
			}
		}

		/// <summary>
		/// A new row becomes the current row of its rowset.
		/// </summary>
		internal void InitCurrent() {
			rowset.SetCurrentItem(this);
		}

		/// <summary>
		/// Links this row to the row of the binding's target rowset at the given number.
		/// </summary>
		internal void HasRelatedRow(RowBinding binding, int targetRowNo) {
			IndexedRowBinding indexed = binding as IndexedRowBinding;
			if (indexed != null) {
				indexed.SetRowIndex(rowNo, targetRowNo);
			}
		}

		/// <summary>
		/// The row's values come from one object only; it takes part in no relation of its own.
		/// </summary>
		internal void MarkFreeDataItem() {
		}

		/// <summary>
		/// The fields changed in the edit were committed: the list starts again.
		/// </summary>
		internal void ResetModifiedFields() {
			modifiedFields = null;
		}
	}

	/// <summary>
	/// DataTable whose rows are TableRow instances; its Locale follows the owner rowset's culture,
	/// or the invariant culture when built without an owner.
	/// </summary>
	internal class RowsetTable: DataTable {
		private RowsetBase owner;

		internal RowsetTable(string tableName, RowsetBase ownerRowset): base(tableName) {
			owner = ownerRowset;
			Locale = owner.GetCulture();
		}

		internal RowsetTable() {
			Locale = System.Globalization.CultureInfo.InvariantCulture;
		}

		protected override Type GetRowType() {
			return typeof(TableRow);
		}

		/// <summary>
		/// Together with GetRowType, this makes every row created by this table a TableRow.
		/// </summary>
		protected override System.Data.DataRow NewRowFromBuilder(DataRowBuilder builder) {
			return new TableRow(builder);
		}

		internal RowsetBase Owner() {
			return owner;
		}

		internal void Owner(RowsetBase ownerRowset) {
			owner = ownerRowset;
		}
	}

	/// <summary>
	/// DataRow that carries row numbers for each version, a static reference count and the values
	/// saved before deletion.
	/// </summary>
	internal class TableRow: System.Data.DataRow {
		private int staticRefCount;
		private object[] values;
		/// <summary>
		/// Row numbers are -1 until a rowset assigns them.
		/// </summary>
		private int originalRowNo = -1;
		private int proposedRowNo = -1;
		private int currentRowNo = -1;

		internal TableRow(DataRowBuilder builder): base(builder) {
		}

		internal int OriginalRowNo() {
			return originalRowNo;
		}

		internal void OriginalRowNo(int value) {
			originalRowNo = value;
		}

		internal int ProposedRowNo() {
			return proposedRowNo;
		}

		internal void ProposedRowNo(int value) {
			proposedRowNo = value;
		}

		/// <summary>
		/// A row counts as attached unless it is Deleted or Detached.
		/// </summary>
		internal bool IsAttached() {
			return RowState != DataRowState.Deleted && !(RowState == DataRowState.Detached);
		}

		internal int CurrentRowNo() {
			return currentRowNo;
		}

		internal void CurrentRowNo(int value) {
			currentRowNo = value;
		}

		internal int StaticRefCount() {
			return staticRefCount;
		}

		internal void IncrementRefCount() {
			staticRefCount++;
		}

		internal object[] Values() {
			return values;
		}

		internal void Values(object[] value) {
			values = value;
		}
	}

	/// <summary>
	/// DataRelation that keeps the schema relation it was built from.
	/// </summary>
	internal class SimpleDataRelation: DataRelation {
		private C1.Data.SchemaObjects.SimpleRelation sourceRelation;

		internal SimpleDataRelation(C1.Data.SchemaObjects.SimpleRelation relation, string relationName, DataColumn[] parentColumns, DataColumn[] childColumns, bool createConstraints): base(relationName, parentColumns, childColumns, createConstraints) {
			sourceRelation = relation;
		}

		internal C1.Data.SchemaObjects.SimpleRelation SourceRelation() {
			return sourceRelation;
		}
	}
}
