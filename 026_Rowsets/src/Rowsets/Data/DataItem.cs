/*
 * Wraps one stored row of a rowset for data binding. Reads and writes go through the rowset's
 * field list to a StorageDataRow, edit, add and delete hooks are relayed to a user-facing
 * C1DataRow, and the rowset's item properties are exposed as the item's own through
 * ICustomTypeDescriptor. Edits follow IEditableObject: BeginEdit either only registers the item
 * with the rowset when another change is pending or runs a begin-edit command, and field changes
 * are recorded in a modified-field list while a Proposed version exists. Most state operations
 * (edit preparation, commit, rollback, accept, reject, row state, row error) recurse through the
 * rowset's relations to the item at the same row index in each linked rowset, so linked rows
 * change together. Exceptions from the interface entry points go to the owning data set's
 * HandleError when there is one.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// The DataItem class represents an individual data item in a rowset.
	/// </summary>
	public class DataItem : IEditableObject, IC1EditableObject, ICustomTypeDescriptor, IDataErrorInfo
	{
		private RowsetBase m_rst;
		/// <summary>
		/// Row index of this item in its rowset, taken from the stored row's primary index at
		/// construction; it is also the index passed to every RowLink.GetItemAt, and is changed
		/// through RowNo and RestoreDeletedRow.
		/// </summary>
		private int m_rowIdx;
		private C1DataRow m_userRow;
		private StorageDataRow m_storedRow;
		/// <summary>
		/// While true, RowState reports Detached whatever the stored row's state is; setting
		/// NewlyAdded to true also sets m_firstAdding.
		/// </summary>
		private bool m_isNewlyAdded;
		/// <summary>
		/// Read by CommitEdit to decide on an ItemAdded notification for the first commit of an
		/// added row, then cleared there.
		/// </summary>
		private bool m_firstAdding;
		private bool m_isMarkeredNewlyAdded;
		private bool m_isDetached;
		/// <summary>
		/// Per-field error strings indexed by field number and padded with nulls; null when no
		/// error list is kept.
		/// </summary>
		private ArrayList m_fieldErrors;
		/// <summary>
		/// Field numbers changed while a Proposed version exists, each listed once; reset when a
		/// new edit starts and when the row leaves the pending list.
		/// </summary>
		private ArrayList m_modifiedFields;
		/// <summary>
		/// Set by MarkForModification; makes ModificationMode true and RequestModification return
		/// early until RemoveFromPendingEdits clears it.
		/// </summary>
		private bool m_canDiscard;
		/// <summary>
		/// Rowset and row-number pairs queued through AddProxyRow and drained by CommitNewlyAdded;
		/// created on first use.
		/// </summary>
		private PendingRowChangeList m_proxyRows;
		/// <summary>
		/// Named InternalView cache, created on first AddView.
		/// </summary>
		private ListDictionary m_viewlessCache;
		private bool m_addUsingDA;
		/// <summary>
		/// For a SimpleDiagramEntityRowset, the target-table item captured in DeleteRowRecursive so
		/// RestoreDeletedRow can restore it and point this row back at it.
		/// </summary>
		private DataItem m_targetRowBeforeDelete;
		/// <summary>
		/// Key values captured by StorePKValue before an edit and consumed and cleared by
		/// ProcessStoredPkChanged.
		/// </summary>
		private object[] m_pkValue;

		//================================== Internal ===========================================
		/// <exclude/>
		internal DataItem(RowsetBase rst, StorageDataRow storedRow, C1DataRow userRow)
		{
			m_rst = rst;
			// The stored row's primary index is -1 unless SetPrimaryIndex has been called on it.
			m_rowIdx = storedRow.GetPrimaryIndex();
			m_userRow = userRow;
			m_storedRow = storedRow;
		}

		/// <exclude/>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection();
		}
		
		/// <exclude/>
		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}
		
		/// <exclude/>
		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}
		
		/// <exclude/>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}
		
		/// <exclude/>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}
		
		/// <exclude/>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		/// <exclude/>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}
		
		/// <exclude/>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return null;
		}
		
		/// <exclude/>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return null;
		}
		
		/// <exclude/>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Both GetProperties overloads ignore the attribute filter and return the item
			// properties of the rowset's item list, so every item of a rowset exposes the same
			// property set.
			return m_rst.GetItems().GetItemProperties(null);
		}
		
		/// <exclude/>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return m_rst.GetItems().GetItemProperties(null);
		}

		/// <exclude/>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		
		/// <exclude/>
		void IEditableObject.BeginEdit()
		{
			BeginEditInternal(true);
		}

		/// <exclude/>
		internal void BeginEditInternal(bool delayed)
		{
			// When the rowset already has a change pending, this item is only registered as the
			// pending item and no edit starts; binding calls arrive here with delayed set to true.
			if (delayed && m_rst.IsChangePending())
			{
				m_rst.SetPendingItem(this);
				return;
			}

			DataRowStateEnum sti = RowState;

			// No edit starts for detached or deleted rows, nor for a row that already has a
			// Proposed version, so a second BeginEdit on the same row does not open another edit.
			if (this.Detached || sti == DataRowStateEnum.Detached)
				return;

			if (sti == DataRowStateEnum.Deleted)
				return;

			if (m_storedRow.HasVersion(DataRowVersion.Proposed))
				return;

			try
			{
				BeginEditCommand cmd	= new BeginEditCommand(this, ResizeMode.Option4);
				cmd.Begin();
			}
			catch (Exception ex)
			{
				OnError(ex);
			}
			
			// Only the delayed (binding) path marks this item as the rowset's editing item.
			if (delayed)
			{
				m_rst.SetEditingItem(this);
			}
		}

		/// <exclude/>
		internal void PrepareForEdit()
		{
			CheckDetached();

			// A row without a Proposed version is starting a new edit, so the modified-field
			// record of any earlier edit is dropped.
			if (!m_storedRow.HasVersion(DataRowVersion.Proposed))
				m_modifiedFields = null;

			// Captures key values before any field changes so ProcessStoredPkChanged can compare
			// them with the committed values.
			StorePkValueDefault();

			DataItem targetRow;
			// Each relation maps this row index to an item in another rowset; that item is
			// prepared too, so linked rows enter edit together.
			foreach(RowLink v in m_rst.GetRelations())
			{
				targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.PrepareForEdit();
			}

			// The item is added to the rowset's pending list at most once.
			if (m_rst.GetPendingRows().IndexOf(this) == -1)
				m_rst.GetPendingRows().Add(this);

			if (!m_storedRow.HasVersion(DataRowVersion.Proposed))
				m_storedRow.BeginEdit();
		}

		/// <exclude/>
		void IEditableObject.EndEdit()
		{
			try
			{
				CheckDetached();

				// No Proposed version means no edit is open, so there is nothing to end.
				if (!m_storedRow.HasVersion(DataRowVersion.Proposed))
					return;

				if (RowState == DataRowStateEnum.Deleted)
					return;

				// A newly added row is committed through an AddNewEdit command instead of the
				// ordinary end-edit command.
				if (m_isNewlyAdded)
					CommitNewRow();
				else
				{
					EndEditCommand cmd	= new EndEditCommand(this, ResizeMode.Option4);
					cmd.Begin();
				}				
			}
			catch (Exception ex)
			{
				OnError(ex);
			}
		}

		/// <exclude/>
		internal void CommitNewRow()
		{
			AddNewEdit cmd	= new AddNewEdit(this, ResizeMode.Option4, false);
			cmd.Begin();
		}

		/// <exclude/>
		internal void CommitEdit(RowsetBase sourceRst, DataItem sourceRow, RowLink sourceView)
		{
			CheckDetached();

			DataItem targetRow;
			// Linked rows commit first, each passing its own RowLink as the source view for the
			// notifications it raises.
			foreach(RowLink v in m_rst.GetRelations())
			{
				targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.CommitEdit(sourceRst, sourceRow, v);
			}

			// True only on the first commit of an added row when the session's notification mode
			// includes NotifyAddNewTwice; it suppresses the ItemChanged notice below and raises
			// ItemAdded instead.
			bool isAddNew = m_firstAdding && (m_rst.GetSession().NotificationMode & ListChangedFlags.NotifyAddNewTwice) != 0;
			// Read before EndEdit and AcceptChanges, which change the stored row state this value
			// depends on.
			bool modified = Modified;

			if (m_storedRow.HasVersion(DataRowVersion.Proposed))
			{
				// For each modified field with dependents, the dependent collections are suspended
				// when the proposed value differs from the current one, or for every such field on
				// the first add; setting 5 to 5 suspends nothing.
				if (m_modifiedFields != null && m_storedRow.HasVersion(DataRowVersion.Current))
				{
					foreach (int fieldNo in m_modifiedFields)
					{
						ColumnField f = m_rst.GetFieldList().GetField(fieldNo) as ColumnField;
						if (f!=null && f.Dependents() != null)
						{
							foreach (IRowCollection iv in f.Dependents())
							{
								if (m_firstAdding || !m_storedRow[f.ColumnIndex(), DataRowVersion.Proposed].Equals(m_storedRow[f.ColumnIndex(), DataRowVersion.Current]))
									iv.SetSuspended(true);
							}
						}
					}
				}
				// The session brackets DataRow.EndEdit, and CommitChanges sits in finally so the
				// session is closed even when EndEdit throws.
				m_rst.GetSession().BeginEdit(m_storedRow);
				try
				{
					m_storedRow.EndEdit();
				}
				finally
				{
					m_rst.GetSession().CommitChanges();
				}

				if (!isAddNew && (m_rst.GetSession().NotificationMode & ListChangedFlags.NotifyEndEdit) != 0 && ModificationMode)
					m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, sourceRst, sourceRow, null, sourceView);

				// A row that was Unchanged and had no recorded field changes is accepted again, so
				// the edit cycle leaves it Unchanged.
				if (!modified)
					m_storedRow.AcceptChanges();
			}
			if (isAddNew)
			{
				m_rst.RaiseListChanged(ListChangedType.ItemAdded, m_rowIdx, SortOrder.Option2, sourceRst, sourceRow, null, sourceView);

				// On the first add, dependents of each modified field are suspended without
				// comparing values.
				if (m_modifiedFields != null)
				{
					foreach(int fieldNo in m_modifiedFields)
					{
						ColumnField f = m_rst.GetFieldList().GetField(fieldNo) as ColumnField;
						if (f!=null && f.Dependents() != null)
						{
							foreach(IRowCollection iv in f.Dependents())
								iv.SetSuspended(true);
						}
					}
				}
			}

			// Later commits of this row are treated as ordinary edits.
			m_firstAdding = false;
			RemoveFromPendingEdits();

			// Key values captured in PrepareForEdit are now compared with the committed ones.
			ProcessStoredPkChanged();
			if (modified)
				m_rst.OnRowUpdated(this);
		}

		/// <exclude/>
		internal void RemoveFromPendingEdits()
		{
			int idx = m_rst.GetPendingRows().IndexOf(this);
			if (idx != -1)
				m_rst.GetPendingRows().RemoveAt(idx);

			// Leaving the pending list also ends modification mode: the modified fields and the
			// discard flag are cleared.
			m_modifiedFields = null;
			m_canDiscard = false;
		}

		/// <exclude/>
		void IEditableObject.CancelEdit()
		{
			try
			{
				if (RowState == DataRowStateEnum.Deleted)
					return;

				CancelEditCommand cmd	= new CancelEditCommand(this, ResizeMode.Option4);
				cmd.Begin();				
			}
			catch (Exception ex)
			{
				OnError(ex);
			}
		}

		/// <exclude/>
		internal void RollbackEdit(RowsetBase sourceRst, DataItem sourceRow, RowLink sourceView)
		{	
			RowLink link;
			DataItem targetRow;
			// Linked rows are rolled back in reverse relation order, the opposite of the order
			// PrepareForEdit and CommitEdit use.
			for (int i = m_rst.GetRelations().Count - 1; i >= 0; i--)
			{
				link = (RowLink)m_rst.GetRelations()[i];
				targetRow = link.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.RollbackEdit(sourceRst, sourceRow, link);
			}

			// Field errors are cleared only for rows that are not newly added.
			if (!m_isNewlyAdded)
				ClearFieldErrors();

			// Past this point only rows of a rowset that is its own storage rowset, or the row the
			// rollback started from, are rolled back; other linked rows stop after recursing.
			if ((object)m_rst.StorageRowset != m_rst && sourceRow != this)
				return;

			// Cancelling a newly added row drains its proxy entries and removes the row from the
			// rowset instead of restoring values.
			if (m_isNewlyAdded)
			{
				CommitNewlyAdded();
				m_rst.DeleteItemAt(m_rowIdx);
				return;
			}

			CheckDetached();

			// A row that is not in the pending list has no open edit to cancel.
			if (m_rst.GetPendingRows().IndexOf(this) == -1)
				return;

			// Read before RemoveFromPendingEdits, which clears the fields this flag depends on.
			bool modified = ModificationMode;
			RemoveFromPendingEdits();
			m_storedRow.CancelEdit();
			if (modified)
				m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, sourceRst, sourceRow, null, sourceView);
			// The row is prepared for editing again at once, so it re-enters the pending list with
			// a fresh DataRow edit.
			PrepareForEdit();
		}

		/// <exclude/>
		internal void ReleaseStorageRow()
		{
			m_storedRow.IncrementRefCount();
		}

		/// <exclude/>
		void IC1EditableObject.RequestModification()
		{
			try 
			{
				// A row already marked by MarkForModification skips the request.
				if (m_canDiscard)
					return;

				if (m_rst.IsReadOnly())
					throw new DisabledOperationException(m_rst.GetClientTable(), OperationEnum.Modify);

				// Opens an edit first when none is open; with another change pending, that
				// BeginEdit only registers the item as pending.
				if (!m_storedRow.HasVersion(DataRowVersion.Proposed))
					((IEditableObject)this).BeginEdit();

				RequestModificationCommand cmd	= new RequestModificationCommand(this, ResizeMode.Option4);
				cmd.Begin();
			}
			catch (Exception ex)
			{
				OnError(ex);
			}
		}

		/// <exclude/>
		internal void MarkForModification()
		{
			if (m_rst.IsReadOnly())
				return;

			CheckDetached();
			m_canDiscard = true;

			// Marking spreads to linked rows, except through read-only links.
			foreach(RowLink v in m_rst.GetRelations())
			{
				if (v.IsReadOnly())
					continue;
				DataItem targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.MarkForModification();
			}
		}

		#region IDataErrorInfo Members

		/// <summary>
		/// Gets the error message for the item. 
		/// </summary>
		string IDataErrorInfo.Error
		{
			get { return RowError; }
		}

		/// <summary>
		/// Gets the error message for the field indicated by the <paramref name="columnName"/> parameter.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get 
			{
				return this.UserRowObj.GetFieldError(columnName) ;
			}
		}

		#endregion

		/// <exclude/>
		internal object GetValue(int fieldIndex, bool createCopy, DataRowVersionEnum version, bool convert)
		{
			CheckDetached();

			RowsetField f = m_rst.GetFieldList().GetField(fieldIndex);
			// For a deleted row the values saved by OnPreDelete are returned by position and the
			// version argument is ignored, since a deleted DataRow has no current version.
			if (RowState == DataRowStateEnum.Deleted && m_storedRow.GetPendingValues() != null)
			{
				return m_storedRow.GetPendingValues()[fieldIndex];
			}
			return f.GetValue(this, createCopy, version, convert, true);		
		}

		/// <exclude/>
		internal object GetConvertedValue(int fieldIndex, bool createCopy, DataRowVersionEnum version, bool convert)
		{
			CheckDetached();

			RowsetField f = m_rst.GetFieldList().GetField(fieldIndex);
			object val = f.GetValue(this, createCopy, version, convert, true);
			// A value whose runtime type differs from the field type is converted with the
			// rowset's culture; DBNull is replaced by DbValueHelper's default for the field type
			// instead.
			if (val.GetType() != f.FieldType())
			{
				if (val == Convert.DBNull)
				{
					return DbValueHelper.GetDefaultValue(f.FieldType());
				}

				DbValueHelper.ConvertValue(ref val, f.FieldType(), m_rst.GetCulture());
			}
			return val;		
		}

		/// <exclude/>
		internal void SetValue(int fieldIndex, object val)
		{
			CheckDetached();

			if (m_rst.IsReadOnly())
				throw new DisabledOperationException(m_rst.GetClientTable(), OperationEnum.Modify);

			RowsetField f = m_rst.GetFieldList().GetField(fieldIndex);

			// Trailing NUL characters are stripped from string values, so "abc\0\0" is stored as
			// "abc".
			if (f.FieldType() == typeof(string) && val.GetType() == typeof(string))
			{
				string s = (string) val;
				if (s.Length > 0 && s[s.Length - 1] == '\0')
					val = s.TrimEnd(new char[]{'\0'});
			}

			// Converted to the field type first so the equality check below compares values of the
			// same type.
			DbValueHelper.ConvertValue(ref val, f.FieldType(), m_rst.GetCulture());

			// Writing the value a field already holds does nothing: no read-only-unless-new check,
			// no command and no events.
			if (GetValue(fieldIndex, false, DataRowVersionEnum.Current, true).Equals(val))
				return;

			// Fields that are read-only unless new can be changed only while the row is newly
			// added.
			if (!m_isNewlyAdded && f.IsReadOnlyUnlessNew())
				throw new DisabledOperationException(m_rst.GetClientTable(), OperationEnum.Modify);

			FieldChangeAction cmd	= new FieldChangeAction(this, fieldIndex, val, ResizeMode.Option4);
			cmd.Begin();
		}

		/// <exclude/>
		internal object GetCurrentValue(int fieldNo)
		{
			return GetValue(fieldNo, false, DataRowVersionEnum.Current, true);
		}

		/// <exclude/>
		internal void EnsureRowEdited()
		{		
			foreach(RowLink v in m_rst.GetRelations())
			{
				DataItem targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.EnsureRowEdited();
			}

			// Linked rows are handled first. For an Unchanged row a DataRow edit cycle is run: an
			// open edit is ended and reopened so the row stays in edit, otherwise an empty
			// BeginEdit and EndEdit pair runs.
			if (!Detached && m_storedRow.RowState == System.Data.DataRowState.Unchanged)
			{
				if (m_rst.IsReadOnly())
					throw new DisabledOperationException(m_rst.GetClientTable(), (DataField)null, m_userRow, OperationEnum.Modify, OperationEnum.None);

				if (m_storedRow.HasVersion(DataRowVersion.Proposed))
				{
					m_storedRow.EndEdit();
					m_storedRow.BeginEdit();
				}
				else
				{
					m_storedRow.BeginEdit();
					m_storedRow.EndEdit();					
				}
			}					
		}
		
		/// <exclude/>
		protected internal virtual void OnPreFieldChanged(int fieldNo, ref object val)
		{
			CheckDetached();

			// Any earlier error on the field is cleared before the user row sees the new value,
			// which it may replace through the ref parameter.
			SetFieldError(fieldNo, "");
			m_userRow.OnPreFieldChanged(fieldNo, ref val);
		}
		
		/// <exclude/>
		protected internal virtual void OnPostFieldChanged(int fieldNo, object val, object oldVal)
		{
			CheckDetached();
			m_userRow.OnPostFieldChanged(fieldNo, val, oldVal);
		}

		/// <exclude/>
		protected internal virtual void OnAfterChanges()
		{
			CheckDetached();
			m_userRow.OnAfterChanges();
		}

		/// <exclude/>
		protected internal virtual void OnPreBeginEdit()
		{
			CheckDetached();
			m_userRow.OnPreBeginEdit();
		}

		/// <exclude/>
		protected internal virtual void OnPostBeginEdit()
		{
			CheckDetached();
			m_userRow.OnPostBeginEdit();
		}

		/// <exclude/>
		protected internal virtual void OnPreEndEdit(bool modified)
		{
			CheckDetached();
			m_userRow.OnPreEndEdit(modified);

		}

		/// <exclude/>
		protected internal virtual void OnPostEndEdit(bool modified)
		{
			CheckDetached();
			m_userRow.OnPostEndEdit(modified);
		}

		/// <exclude/>
		protected internal virtual void OnPreCancelEdit()
		{
			CheckDetached();
			m_userRow.OnPreCancelEdit();
		}

		/// <exclude/>
		protected internal virtual void OnPostCancelEdit()
		{
			CheckDetached();
			m_userRow.OnPostCancelEdit();		
		}
			
		/// <exclude/>
		protected internal virtual void OnPreEndAddNew()
		{
			CheckDetached();
			m_userRow.OnPreEndAddNew();
		}
		
		/// <exclude/>
		protected internal virtual void OnPostEndAddNew()
		{
			CheckDetached();
			m_userRow.OnPostEndAddNew();
		}

		/// <exclude/>
		protected internal virtual void OnPreFirstChange()
		{
			CheckDetached();
			m_userRow.OnPreFirstChange();
		}

		/// <exclude/>
		protected internal virtual void OnPostFirstChange()
		{
			CheckDetached();
			m_userRow.OnPostFirstChange();
		}

		/// <exclude/>
		protected internal virtual void OnPostAddNew(DataItem parentRow)
		{
			CheckDetached();
			m_userRow.OnPostAddNew(parentRow);
		}

		/// <exclude/>
		protected internal virtual void OnPreDelete()
		{
			// Saves the row values on the storage row before the user hook runs, so GetValue can
			// still return them once the row is Deleted.
			m_storedRow.SetPendingValues(m_userRow.ItemArray);

			CheckDetached();
			m_userRow.OnPreDelete();
		}
		
		/// <exclude/>
		protected internal virtual void OnPostDelete(object[] values)
		{
			m_userRow.OnPostDelete(values);
		}

		/// <exclude/>
		protected internal virtual void OnGetChildRows(ref ArrayList list, string relationName)
		{
			m_userRow.OnGetChildRows(ref list, relationName);
		}

		/// <exclude/>
		protected internal virtual C1DataRow OnGetParentRow(string relationName)
		{
			return m_userRow.OnGetParentRow(relationName);
		}

		/// <exclude/>
		internal void DeleteRow()
		{
			CheckDetached();
			RowsetView cmd	= new RowsetView(this, ResizeMode.Option4);
			cmd.Begin();
		}

		#region saved pk values

		private object[] m_valuesBeforeDelete;
		private object[] m_pkBeforeDelete;

		internal object[] PKBeforeDelete 
		{
			get { return m_pkBeforeDelete; }
			set { m_pkBeforeDelete = value; }
		}

		internal object[] ValuesBeforeDelete
		{
			get { return m_valuesBeforeDelete; }
			set { m_valuesBeforeDelete = value; }
		}

		/// <exclude/>
		internal void StorePkValueDefault()
		{
			StorePKValue(DataRowVersionEnum.Default);
		}

		/// <exclude/>
		protected internal virtual void StorePKValue(DataRowVersionEnum version)
		{
			// Keys are captured only when the rowset needs row events and the row is live, and
			// only once: an existing capture is kept until ProcessStoredPkChanged clears it, so
			// nested PrepareForEdit calls keep the pre-edit keys.
			if (!Rowset.RequiresRowEvents())
				return;

			switch (RowState)
			{
				case DataRowStateEnum.Detached:
				case DataRowStateEnum.Deleted:
					return;
			}
			if (m_pkValue == null)
				m_pkValue = Rowset.GetVersionedValues(RowNo, version);				
		}

		/// <exclude/>
		protected internal virtual void ProcessStoredPkChanged()
		{
			if (!Rowset.RequiresRowEvents() || m_pkValue == null)
				return;

			// The finally block clears the captured keys on every path, including the early return
			// for deleted rows and an exception from Move.
			try
			{
				switch (this.RowState)
				{
					case DataRowStateEnum.Detached:
					case DataRowStateEnum.Deleted: 
						return;
				}

				// When current key values exist, the rowset's event source moves registrations
				// from the captured keys to the new ones.
				object[] newPK = Rowset.GetRowValues(this.RowNo);
				if (newPK != null && newPK.Length > 0)
					Rowset.RowEventSource().Move(m_pkValue, newPK);
			}
			finally
			{
				m_pkValue = null;
			}
		}
		#endregion

		//================================== Private =============================================

		/// <exclude/>
		internal void DeleteRowRecursive()
		{
			if (!m_rst.CanDelete())
				throw new DisabledOperationException(m_rst.GetClientTable(), OperationEnum.Delete);
			
			CheckDetached();

			// For a diagram entity rowset, the linked target-table item is remembered before
			// deletion so RestoreDeletedRow can bring it back.
			if (m_rst is SimpleDiagramEntityRowset)
			{
				SimpleDiagramEntityRowset diagramRst = (SimpleDiagramEntityRowset) m_rst;
				int idx = m_rst.IndexOfRowset(diagramRst.SimpleEntityRef.TargetTable(), m_rowIdx);

				m_targetRowBeforeDelete = (DataItem)diagramRst.SimpleEntityRef.TargetTable().GetItems()[idx];
			}

			m_rst.DeleteRowAt(m_rst, m_rowIdx, false, false);

			// After the delete, each data table source of the client table commits its leaving
			// row.
			foreach(BaseDataTableSource b in m_rst.GetClientTable().DataTableSources)
			{
				b.CommitLeavingRow();
			}
		}

		/// <exclude/>
		internal void SetFieldError(int fieldNo, string error)
		{
			// A null error is treated as the empty string, which means no error.
			if (error == null)
				error = "";

			// Clearing an error when no list exists returns at once; the list is created only for
			// real error text.
			if (m_fieldErrors == null)
			{
				if (error.Length == 0)
					return;
				m_fieldErrors = new ArrayList();
			}

			// Pads with nulls until fieldNo is a valid index; fieldNo 3 on an empty list adds four
			// slots.
			while (fieldNo >= m_fieldErrors.Count)
				m_fieldErrors.Add(null);

			// Error text equal to what the user row already reports raises nothing.
			if (error == m_userRow.GetFieldError(fieldNo))
				return;

			m_fieldErrors[fieldNo] = error;

			// The list is discarded once every slot is null.
			bool hasErrors = false;
			for (int i = 0; !hasErrors && i < m_fieldErrors.Count; i++)
			{
				if (m_fieldErrors[i] != null)
					hasErrors = true;
			}
			if (!hasErrors)
				m_fieldErrors = null;

			// Row errors are refreshed and an ItemChanged notice is raised for this row.
			m_rst.UpdateRowErrors(this, false);
			m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, m_rst, this, null, null);
		}

		/// <exclude/>
		internal bool HasVersionInRowset(DataRowVersionEnum version)
		{
			CheckDetached();

			// Without relations the stored row answers; with relations the result is true only
			// when every linked item exists and has the version, and this row's own storage is not
			// consulted.
			if (m_rst.GetRelations().Count == 0)
				return m_storedRow.HasVersion(RowEnumConverter.ToDataRowVersion(version));

			foreach (RowLink v in m_rst.GetRelations())
			{			
				DataItem targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow == null || !targetRow.HasVersionInRowset(version))
					return false;
			}
			return true;
		}

		/// <exclude/>
		internal void AcceptChangesRecursive()
		{
			// One session update bracket wraps the whole recursion, and EndUpdate runs in finally.
			m_rst.GetSession().BeginUpdate();
			try
			{
				CheckDetached();
				m_storedRow.AcceptChanges();

				foreach (RowLink v in m_rst.GetRelations())
				{
					DataItem targetRow = v.GetItemAt(m_rowIdx);
					if (targetRow != null)
						targetRow.AcceptChangesRecursive();			
				}
			}
			finally
			{
				m_rst.GetSession().EndUpdate();
			}
		}

		/// <exclude/>
		internal void RestoreDeletedRow()
		{
			m_rst.GetSession().BeginUpdate();
			try
			{
				// Records whether the item was marked detached, read before ClearDetachedState
				// resets the flag.
				bool fromRset = m_isDetached;
				ClearDetachedState();

				// A row whose stored state is Detached or Added and that was not marked detached
				// is removed from the rowset instead of restored.
				if (m_storedRow.RowState == System.Data.DataRowState.Detached ||
					m_storedRow.RowState == System.Data.DataRowState.Added)
				{
					if (!fromRset)
					{
						m_rst.DeleteRowAt(m_rst, m_rowIdx, true, true);
						return;
					}
				}

				// For a diagram rowset, the target item captured at deletion is restored first.
				if (m_rst is SimpleDiagramEntityRowset)
				{
					SimpleDiagramEntityRowset simpleDiagramRst = (SimpleDiagramEntityRowset) m_rst;
					SimpleEntityRowset et = (SimpleEntityRowset) simpleDiagramRst.SimpleEntityRef.TargetTable();
					if (et != null && m_targetRowBeforeDelete != null)
					{
						m_targetRowBeforeDelete.RestoreDeletedRow();
					}
				}

				// A marked-detached item whose row is not Unchanged is reinserted at its old
				// index, clamped to the list length: index 7 in a list of 5 items becomes 5, an
				// append.
				if (fromRset && RowState != DataRowStateEnum.Unchanged)
				{
					if (m_rowIdx > m_rst.GetItems().Count)
						m_rowIdx = m_rst.GetItems().Count;
					m_rst.GetItems().Insert(m_rowIdx, this);
					this.RejectChangesRecursive(m_rst, this, null);

					// For a SimpleEntityRowset, listening key columns that hold this row number or
					// higher are raised by one (restoring at 4 turns 4 into 5), then the items
					// after this one get row numbers one higher to match the insertion.
					if (m_rst is SimpleEntityRowset)
					{
						for (int i = 0; i < m_rst.GetRowListeners().Count; i++)
						{
							KeyColumnLink field = m_rst.GetRowListeners()[i] as KeyColumnLink;
							if (field == null)
								continue;

							RowsetBase srcSpider = field.SourceTable();
							for (int j = 0; j < srcSpider.GetItems().Count; j++)
							{
								DataItem item	= srcSpider.GetItems()[j] as DataItem;
								int tgtRow		= (int) item.StorageRow[field.KeyColumn()];
								if (tgtRow >= RowNo)
									item.StorageRow[field.KeyColumn()] = tgtRow + 1;
							}
						}
						for (int i = RowNo + 1; i < m_rst.GetItems().Count; i++)
						{
							DataItem item	= (DataItem) m_rst.GetItems()[i];
							m_rst.SetRowNo(i, item.RowNo + 1);
						}
					}
					else
					{
						// For a diagram rowset, this row's key column is pointed back at the
						// restored target item's row number, then the items after it are
						// renumbered.
						SimpleDiagramEntityRowset simpleDiagramRst = (SimpleDiagramEntityRowset) m_rst;
						SimpleEntityRowset et = (SimpleEntityRowset) simpleDiagramRst.SimpleEntityRef.TargetTable();

						for (int i = 0; i < et.GetRowListeners().Count; i++)
						{
							KeyColumnLink field = et.GetRowListeners()[i] as KeyColumnLink;
							if (field != null && field.SourceTable() == simpleDiagramRst)
							{
								StorageRow[field.KeyColumn()] = m_targetRowBeforeDelete.RowNo;
								break;
							}
						}
					
						for (int i = RowNo + 1; i < m_rst.GetItems().Count; i++)
						{
							DataItem item	= (DataItem) m_rst.GetItems()[i];
							m_rst.SetRowNo(i, item.RowNo + 1);
						}
					}
				}
				else
					this.RejectChangesRecursive(m_rst, this, null);
			}
			finally
			{
				m_rst.GetSession().EndUpdate();
			}
		}

		/// <exclude/>
		internal void RejectChangesRecursive(RowsetBase sourceRst, DataItem sourceRow, RowLink sourceView)
		{
			// The row's own changes are rejected first, then linked rows, and each row raises one
			// ItemChanged notice.
			m_storedRow.RejectChanges();

			foreach (RowLink v in m_rst.GetRelations())
			{
				DataItem targetRow = v.GetItemAt(m_rowIdx);
				if (targetRow != null)
					targetRow.RejectChangesRecursive(sourceRst, sourceRow, v);
			}
			m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, sourceRst, sourceRow, null, sourceView);		
		}

		/// <exclude/>
		internal void ReloadRow()
		{
			DeleteEdit cmd	= new DeleteEdit(this, ResizeMode.Option4);
			cmd.Begin();
		}

		/// <exclude/>
		internal void ClearFieldErrors()
		{
			m_fieldErrors = null;
			// Refreshes the rowset's row errors and raises ItemChanged for this row.
			m_rst.UpdateRowErrors(this, true);
			m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, m_rst, this, null, null);
		}

		/// <exclude/>
		internal void SetDetachedState(bool silent)
		{
			m_isDetached = true;
			// A silent detach skips the row-error refresh.
			if (!silent)
				m_rst.UpdateRowErrors(this, true);
		}

		/// <exclude/>
		internal void ClearDetachedState()
		{
			m_isDetached = false;
		}

		/// <exclude/>
		internal void CommitNewlyAdded()
		{
			if (m_isNewlyAdded && m_proxyRows != null)
			{
				// Each queued entry tells its rowset that this row moved to the recorded row
				// number and is removed, until the queue is empty; both new-row flags are cleared
				// even when nothing was queued.
				while (m_proxyRows.Count != 0)
				{
					PendingRowChange change = (PendingRowChange) m_proxyRows[0];
					change.GetRowset().NotifyRowMoved(this, change.GetRowNo());
					RemoveProxyRow(change.GetRowset());
				}
			}
			m_isNewlyAdded = false;
			m_isMarkeredNewlyAdded = false;
		}

		/// <exclude/>
		internal void CheckDetached()
		{
		}

		/// <exclude/>
		internal void AddModifiedField(int fieldNo)
		{
			// Recorded only while a Proposed version exists; each field number is kept once.
			if (m_storedRow.HasVersion(DataRowVersion.Proposed))
			{
				if (m_modifiedFields == null)
					m_modifiedFields = new ArrayList();
				if (m_modifiedFields.IndexOf(fieldNo) == -1)
					m_modifiedFields.Add(fieldNo);
			}
		}

		/// <exclude/>
		internal void AddProxyRow(IRowCollection rowset, int rowNo)
		{
			if (m_proxyRows == null)
				m_proxyRows = new PendingRowChangeList();
			m_proxyRows.Enqueue(rowset, this, rowNo);
		}

		/// <exclude/>
		internal void RemoveProxyRow(IRowCollection rowset)
		{
			m_proxyRows.RemoveForRowset(rowset);
		}

		/// <exclude/>
		internal InternalView GetView(string name)
		{
			if (m_viewlessCache == null)
				return null;
			return m_viewlessCache[name] as InternalView;
		}

		/// <exclude/>
		internal void AddView(string name, InternalView view)
		{
			if (m_viewlessCache == null)
				m_viewlessCache = new ListDictionary();
			// A name that is already cached makes ListDictionary.Add throw.
			m_viewlessCache.Add(name, view);
		}

		/// <exclude/>
		internal void RefreshViews()
		{
			if (m_viewlessCache != null)
			{
				foreach (InternalView view in m_viewlessCache.Values)
					view.NotifyAddedRows();
			}
		}

		/// <exclude/>
		internal DataItem FindChildRow(RowLink link)
		{
			// Returns the first linked item found, in relation order.
			foreach (RowLink v in m_rst.GetRelations())
			{
				DataItem item = v.GetLinkedItem(this, link);
				if (item != null)
					return item;
			}
			return null;
		}

		/// <exclude/>
		internal bool HasRelatedRow(RowLink link, int rowNo)
		{
			foreach (RowLink v in m_rst.GetRelations())
			{
				if (v.MatchesValue(this, link, rowNo))
					return true;
			}
			return false;
		}

		/// <exclude/>
		internal bool IsLockedByRelation()
		{
			bool locked = false;
			// Every relation is checked; there is no early exit once a match is found.
			foreach (RowLink v in m_rst.GetRelations())
			{
				if (v.AnyChildMatches(this))
					locked = true;
			}
			return locked;
		}


		#region Public Members
		/// <summary>
		/// Gets the C1DataRow object represented by this data item.
		/// </summary>
		[C1Description("DataItem.DataRow", "Gets the C1DataRow object represented by this data item.")]
		public C1DataRow DataRow
		{
			get
			{
				return m_userRow;
			}
		}

		/// <summary>
		/// Gets or sets the value of the data field with passed data field index. 
		/// </summary>
		/// <remarks>
		/// Note that this is an indexed property and this overload accepts a single index. The schema of
		/// the object determines the index range and thus the field at the index.
		/// </remarks>
		/// <value>Object that represents the value of the data field.</value>
		public object this[int fieldIndex]
		{
			get
			{
				return GetValue(fieldIndex, false, DataRowVersionEnum.Current, true);
			}
			set
			{
				SetValue(fieldIndex, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the data field with passed data field name 
		/// </summary>
		/// <remarks>
		/// Note that this is an indexed property and this overload accepts a name. The data fields are
		/// mapped on their names. 
		/// </remarks>
		/// <value>Object that represents the value of the data field</value>
		public object this[string fieldName]
		{
			get
			{
				// The name is resolved to an ordinal on every access.
				RowsetField f = m_rst.GetFieldList().FindField(fieldName);
				return GetValue(f.Ordinal(), false, DataRowVersionEnum.Current, true);
			}
			set
			{
				RowsetField f = m_rst.GetFieldList().FindField(fieldName);
				SetValue(f.Ordinal(), value);
			}
		}

		/// <summary>
		/// Gets the value internally stored in the row. 
		/// </summary>
		/// <remarks>
		/// It works for known stored versions (or with the default version which depends on the rowstate)
		/// </remarks>
		internal object this[int fieldNo, DataRowVersionEnum version]
		{
			get
			{
				return GetValue(fieldNo, true, version, true);
			}
		}

		/// <summary>
		/// Gets the value internally stored in the row in specific version. 
		/// </summary>
		/// <remarks>
		/// It works for known stored versions (or with the default version which depends on the rowstate)
		/// </remarks>
		internal object this[string fieldName, DataRowVersionEnum version]
		{
			get
			{
				RowsetField f = m_rst.GetFieldList().FindField(fieldName);
				return GetValue(f.Ordinal(), true, version, true);
			}
		}

		/// <summary>
		/// Gets the state of the current data item. 
		/// </summary>
		/// <value>One of <see cref="DataRowStateEnum"/> field.</value>
		public DataRowStateEnum RowState
		{
			get
			{
				// A newly added item reports Detached whatever its stored state.
				if (m_isNewlyAdded)
					return DataRowStateEnum.Detached;

				DataRowState s = m_storedRow.RowState;
				if (s == DataRowState.Added)
					return DataRowStateEnum.Added;
				else if (s == DataRowState.Deleted)
					return DataRowStateEnum.Deleted;
				else if (s == DataRowState.Detached)
					return DataRowStateEnum.Detached;
				// Reached only for Unchanged or Modified stored rows; an Unchanged row reports
				// Modified when any linked item is Modified or Added.
				foreach(RowLink v in m_rst.GetRelations())
				{
					DataItem targetRow = v.GetItemAt(m_rowIdx);
					if (targetRow  != null)
					{
						DataRowStateEnum temp = targetRow.RowState;
						if ( temp == DataRowStateEnum.Modified || temp == DataRowStateEnum.Added )
						{
							return DataRowStateEnum.Modified;
						}
					}
				}
				return RowEnumConverter.ToRowStateEnum(s);
			}
		}

		/// <summary>
		/// Gets <see cref="Rowset"/> object that this object belongs to. 
		/// </summary>
		internal RowsetBase Rowset
		{
			get
			{
				return m_rst;
			}
		}

		internal int RowNo
		{
			get
			{
				return m_rowIdx;
			}
			set
			{
				m_rowIdx = value;
			}
		}

		/// <exclude/>
		internal bool Detached
		{
			get
			{
				return m_isDetached;
			}
		}
		
		/// <exclude/>
		internal StorageDataRow StorageRow
		{
			get
			{
				return m_storedRow;
			}
		}
		/// <exclude/>
		internal C1DataRow UserRowObj
		{
			get
			{
				return m_userRow;
			}
		}

		/// <exclude/>
		internal bool AddedUsingDataAdapter
		{
			get
			{
				return m_addUsingDA;
			}
			set
			{
				m_addUsingDA = value;
			}
		}

		/// <exclude/>
		internal bool NewlyAdded
		{
			get
			{
				return m_isNewlyAdded;
			}
			set 
			{
				m_isNewlyAdded = value;
				// Setting true also sets m_firstAdding; setting false leaves it as it is.
				if (m_isNewlyAdded)
					m_firstAdding = true;
			}
		}

		/// <exclude/>
		internal bool TempNewlyAdded
		{
			get{return m_isMarkeredNewlyAdded;}
			set{m_isMarkeredNewlyAdded = value;}
		}

		internal string RowError
		{
			get
			{
				// The row's own error comes first, then the first non-empty error among linked
				// items; an empty string when there is none.
				string s = m_storedRow.RowError;
				if (!DbValueHelper.IsNullOrEmptyValue(s))
					return s;

				foreach(RowLink v in m_rst.GetRelations())
				{
					DataItem targetRow = v.GetItemAt(m_rowIdx);
					if (targetRow != null)
					{
						s = targetRow.RowError;
						if (!DbValueHelper.IsNullOrEmptyValue(s))
							return s;
					}
				}
				return "";
			}
			set
			{
				if (value == null)
					value = "";
				// Compared before the assignment; UpdateRowErrors runs on every set.
				bool fireDet = value != m_storedRow.RowError;

				m_storedRow.RowError = value;
				m_rst.UpdateRowErrors(this, false);

				// fires only if it was changed 
				if (fireDet)
					m_rst.RaiseListChanged(ListChangedType.ItemChanged, m_rowIdx, SortOrder.Option2, m_rst, this, null, null);		
			}
		}

		/// <exclude/>
		internal ArrayList FieldErrors
		{ get {return m_fieldErrors; } }

		/// <exclude/>
		internal ArrayList ModifiedFields
		{ get {return m_modifiedFields; } }

		/// <exclude/>
		internal bool ModificationMode
		{
			// True while the row is marked for modification or has recorded field changes; unlike
			// Modified it ignores the stored row state.
			get { return m_canDiscard || m_modifiedFields != null && m_modifiedFields.Count > 0; }
		}

		/// <exclude/>
		internal bool Modified
		{
			// True for any stored row state other than Unchanged, or when field changes are
			// recorded.
			get { return m_storedRow.RowState != System.Data.DataRowState.Unchanged || m_modifiedFields != null && m_modifiedFields.Count > 0; }
		}

		/// <exclude/>
		internal PendingRowChangeList ProxyRows
		{
			get
			{
				return m_proxyRows;
			}
		}

		/// <exclude/>
		internal DataItem TargetRowBeforeDelete
		{
			get
			{
				return m_targetRowBeforeDelete;
			}
		}

		/// <exclude/>
		internal int StaticRefCount
		{
			get
			{
				return m_storedRow.GetRefCount();
			}
		}

		#endregion

		#region Private Members
		private void OnError(System.Exception ex)
		{
			// Exceptions are passed to the data set's HandleError; when the client table has no
			// data set, nothing further happens.
			C1DataSet ds = m_rst.GetClientTable().DataSet;
			if (ds != null)
				ds.HandleError(DataSetEventStatusEnum.ErrorsOccured, ex);
		}
		#endregion
	}
}
