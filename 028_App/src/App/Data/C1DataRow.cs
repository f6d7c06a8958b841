using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// <para>Represents a row of data in a C1DataTable. </para>
	/// </summary>
	public partial class C1DataRow : ICustomTypeDescriptor, IEditableObject, IDataErrorInfo
	{
		/// <summary>
		/// Every member below dereferences this without a null check, so the row is unusable until
		/// InternalRowObj has been assigned.
		/// </summary>
		private DataItem m_rowObject;

		public C1DataRow()
		{
		}

		#region Methods

		/// <summary>
		/// Makes clone of the object, including user-specific data.
		/// </summary>
		protected internal virtual C1DataRow Clone()
		{
			// Shallow copy: the clone shares the same DataItem and ExtendedData object as this
			// row.
			return (C1DataRow)this.MemberwiseClone();
		}

		/// <summary>
		/// Gets associated <see cref="C1DataRow"/> object, if any.
		/// </summary>
		/// <remarks>
		/// You may use this method to get C1DataRow associated with some data item,
		/// which may have assigned C1DataRow object, or may be plain <see cref="DataItem"/> object.
		/// </remarks>
		static public C1DataRow FromDataItem(object dataItem)
		{
			// Returns null for null input and for any object that is not a DataItem, rather than
			// throwing.
			DataItem dataItemObj = dataItem as DataItem;
			if (dataItemObj == null)
				return null;

			return dataItemObj.UserRowObj;
		}

		#endregion

		#region Internal interfaces implementation

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection(new Attribute[0]);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return null;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Rows expose the rowset's item properties as their own, so binding sees field columns
			// instead of the class's CLR properties; attribute filters are ignored.
			return m_rowObject.Rowset.GetItems().GetItemProperties(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(
			Attribute[] attributes)
		{
			return m_rowObject.Rowset.GetItems().GetItemProperties(null);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// The row itself owns every dynamic property, which lets descriptors resolve values
			// through this object.
			return this;
		}

		void IEditableObject.BeginEdit()
		{
			BeginEdit();
		}

		void IEditableObject.EndEdit()
		{
			EndEdit();
		}

		void IEditableObject.CancelEdit()
		{
			CancelEdit();
		}

		string IDataErrorInfo.Error
		{
			get
			{
				// row error:
				return ((IDataErrorInfo)m_rowObject).Error;
			}
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				return ((IDataErrorInfo)m_rowObject)[columnName];
			}
		}

		#endregion

		#region Public properties

		internal BaseLogic RowsetDef
		{
			get
			{
				C1DataTable t = this.DataTable;
				if (t == null)
					return null;
				return t.RowsetDef;
			}
		}

		///<summary>
		///Gets a value indicating whether a specified row version exists.
		///</summary>
		[LocalizedDescription("C1DataRow.HasVersion", "Gets a value indicating whether a specified row version exists.")]
		public bool HasVersion(DataRowVersionEnum version)
		{
			return m_rowObject.HasVersionRecursive(version);
		}

		///<overload>Begins an edit operation on the row.</overload>
		///<summary>
		/// Begins an edit operation on the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.BeginEdit", "Begins an edit operation on the row.")]
		public void BeginEdit()
		{
			// Unlike EndEdit and CancelEdit, this goes to BeginEditCore directly, passing false.
			m_rowObject.BeginEditCore(false);
		}

		///<summary>
		/// Ends the edit on the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.EndEdit", "Ends the edit on the row")]
		public void EndEdit()
		{
			((IEditableObject)m_rowObject).EndEdit();
		}

		/// <summary>
		/// Cancels the current edit on the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.CancelEdit", "Cancels the current edit on the row.")]
		public void CancelEdit()
		{
			((IEditableObject)m_rowObject).CancelEdit();
		}

		///<summary>
		/// Deletes the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.Delete", "Deletes the row.")]
		public void Delete()
		{
			m_rowObject.CommitDelete();
		}

		/// <summary>
		/// Commits all the changes made to this row since it was filled with data or the last time 
		/// <see cref="AcceptChanges()"/> or <see cref="RejectChanges()"/> was called.
		/// </summary>
		[LocalizedDescription("C1DataRow.AcceptChanges", "Commits all the changes made to this row since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			// Rows linked to a parent relation cannot be accepted one at a time, so the call
			// throws before any state is touched.
			foreach (RowBinding er in m_rowObject.Rowset.GetLinks())
			{
				if (er is ParentRelationBinding)
					throw new InvalidDataOperationException(Messages.IndividualAcceptChangesError);
			}

			// pending field changes are commited in EndEdit:
			if (m_rowObject.StorageRow.HasVersion(DataRowVersion.Proposed))
				EndEdit();

			C1DataRow relatedRow = null;

			// The state is captured before accepting, because accepting changes it and the switch
			// below needs the old state.
			DataRowStateEnum oldRowState = RowState;
			SimpleDiagramEntityRowset srsold = m_rowObject.Rowset as SimpleDiagramEntityRowset;
			// For a deleted row, the related row can only be taken from TargetRowBeforeDelete,
			// since lookup through FindRelatedRow no longer applies after the delete is accepted.
			if (oldRowState == DataRowStateEnum.Deleted && srsold != null
				&& m_rowObject.TargetRowBeforeDelete != null)
				relatedRow = m_rowObject.TargetRowBeforeDelete.UserRowObj;

			m_rowObject.AcceptChangesRecursive();

			// Detached and Deleted rows keep whatever relatedRow was set above; all other states
			// look the related row up after the accept.
			switch (oldRowState)
			{
				case DataRowStateEnum.Detached:
				case DataRowStateEnum.Deleted:
					break;

				default:
					if (srsold != null)
					{
						DataItem da = m_rowObject.FindRelatedRow(srsold.SimpleEntityRef);
						if (da != null)
							relatedRow = da.UserRowObj;
					}
					break;
			}

			// Throws NullReferenceException if the table is not attached to a data set.
			C1DataSet ds = this.DataTable.DataSet;
			ds.SchemaDefComp.NotifyBeforeRowChange(ds.DiagramSession, ds.DataSetDef, this.DataTable, this, relatedRow);
		}

		/// <summary>
		/// Rolls back all changes made to this row since it was filled with data or the last time <see cref="AcceptChanges()"/> or
		/// <see cref="RejectChanges()"/> was called.
		/// </summary>
		[LocalizedDescription("C1DataRow.RejectChanges", "Rolls back all changes made to this row since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			// Only simple rowsets support rejecting a single row; complex entity rowsets are
			// refused outright.
			if (m_rowObject.Rowset is ComplexEntityRowset || m_rowObject.Rowset is ComplexDiagramEntityRowset)
				throw new InvalidDataOperationException(Messages.RejectChangesSimpleOnlyError);

			foreach (RowBinding er in m_rowObject.Rowset.GetLinks())
			{
				if (er is ParentRelationBinding)
					throw new InvalidDataOperationException(Messages.IndividualRejectChangesError);
			}

			// pending field changes are reverted in CancelEdit:
			if (m_rowObject.StorageRow.HasVersion(DataRowVersion.Proposed))
				CancelEdit();

			C1DataRow relatedRow = null;

			DataRowStateEnum oldRowState = RowState;
			SimpleDiagramEntityRowset srsold = m_rowObject.Rowset as SimpleDiagramEntityRowset;
			// An Added row is looked up before the restore, because InsertOrRestore reverts the
			// row and the lookup would no longer find it afterwards.
			if (oldRowState == DataRowStateEnum.Added && srsold != null)
			{
				DataItem da = m_rowObject.FindRelatedRow(srsold.SimpleEntityRef);
				if (da != null)
					relatedRow = da.UserRowObj;
			}

			m_rowObject.InsertOrRestore();

			// Added and Detached rows keep the lookup done before the restore; other states look
			// again using the restored values.
			switch (oldRowState)
			{
				case DataRowStateEnum.Added:
				case DataRowStateEnum.Detached:
					break;

				default:
					if (srsold != null)
					{
						DataItem da = m_rowObject.FindRelatedRow(srsold.SimpleEntityRef);
						if (da != null)
							relatedRow = da.UserRowObj;
					}
					break;
			}

			// Closes the rowset's current edit so bound views stop treating the row as being
			// edited.
			m_rowObject.Rowset.EndCurrentEdit();

			C1DataSet ds = this.DataTable.DataSet;
			ds.SchemaDefComp.NotifyRowChange(ds.DiagramSession, ds.DataSetDef, this.DataTable, this, relatedRow);
		}

		/// <summary>
		/// Refreshes field values in the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.Refresh", "Refreshes field values in the row.")]
		public void Refresh()
		{
			m_rowObject.ForceEdit();
		}

		/// <summary>
		/// Gets the parent row of this C1DataRow using the specified relation.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetParentRow", "Gets the parent row of this C1DataRow using the specified relation.")]
		public C1DataRow GetParentRow(string relationName)
		{
			// An unknown relation name throws ArgumentException; an empty name is what the
			// parameterless overload passes.
			RowsetBase rs = m_rowObject.Rowset.FindRowsetByParent(relationName);
			if (rs == null)
				throw new ArgumentException();
			int rno = m_rowObject.Rowset.GetParentValue(relationName, m_rowObject.RowNo);
			// An out-of-range parent index, such as -1 when there is no parent, yields null rather
			// than an exception.
			if (rno < 0 || rno >= rs.GetItems().Count)
				return null;
			DataItem drw = (DataItem)rs.GetItems()[rno];
			return drw.UserRowObj;
		}

		/// <summary>
		/// Gets the parent row of this C1DataRow using the specified relation.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetParentRow", "Gets the parent row of this C1DataRow using the specified relation.")]
		public C1DataRow GetParentRow()
		{
			return GetParentRow("");
		}

		///<summary>
		/// Gets the child rows of this C1DataRow using the specified relation.
		///</summary>
		[LocalizedDescription("C1DataRow.GetChildRows", "Gets the child rows of this C1DataRow using the specified relation.")]
		public C1DataRow[] GetChildRows(string relationName)
		{
			RowsetBase rs = m_rowObject.Rowset.FindRowsetByChild(relationName);
			if (rs == null)
				throw new ArgumentException();
			// A null result means no children, and an empty array is returned instead.
			int[] rnos = m_rowObject.Rowset.GetParentIndexes(relationName, m_rowObject.RowNo);
			if (rnos == null)
				return new C1DataRow[] { };
			C1DataRow[] rows = new C1DataRow[rnos.Length];
			for (int i = 0; i < rnos.Length; i++)
				rows[i] = ((DataItem)rs.GetItems()[rnos[i]]).UserRowObj;
			return rows;
		}

		///<summary>
		/// Gets the child rows of this C1DataRow using the specified relation.
		///</summary>
		[LocalizedDescription("C1DataRow.GetChildRows", "Gets the child rows of this C1DataRow using the specified relation.")]
		public C1DataRow[] GetChildRows()
		{
			return GetChildRows("");
		}

		/// <summary>
		/// Sets the value of the specified field to null.
		/// </summary>
		[LocalizedDescription("C1DataRow.SetNull", "Sets the value of the specified field to null.")]
		public void SetNull(DataField field)
		{
			m_rowObject.SetValue(field.Ordinal, DBNull.Value);
		}

		/// <summary>
		/// Clears the errors for the row, including the RowError and errors set with SetFieldError.
		/// </summary>
		[LocalizedDescription("C1DataRow.ClearErrors", "Clears the errors for the row, including the RowError and errors set with SetFieldError.")]
		public void ClearErrors()
		{
			// Both field errors and RowError are cleared, so HasErrors becomes false.
			m_rowObject.ClearFieldErrors();
			m_rowObject.RowError = "";
		}

		/// <summary>
		/// Gets an array of fields that have errors in this row.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetFieldsInError", "Gets an array of fields that have errors in this row.")]
		public DataField[] GetFieldsInError()
		{
			ArrayList ar = new ArrayList();
			// Collects every column whose error text is not empty; the result is in column order.
			foreach (EntityItem fld in m_rowObject.Rowset.GetColumnList())
			{
				if (!DbValueHelper.IsNullOrEmptyValue(fld.GetFieldError(this.InternalRowObj)))
					ar.Add(fld.FieldSource);
			}
			return (DataField[])ar.ToArray(typeof(DataField));
		}

		///<overload>Gets the error description for a field.</overload>
		///<summary>
		/// Gets the error description for a field.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(int fieldIndex)
		{
			// Valid indexes run from 0 to Count-1; for example, with 5 columns an index of 5
			// throws.
			if (fieldIndex < 0 || fieldIndex >= m_rowObject.Rowset.GetColumnList().Count)
				throw new ArgumentException();
			DataField fld = m_rowObject.Rowset.GetColumnList().GetItem(fieldIndex).FieldSource;
			return GetFieldError(fld);
		}

		/// <summary>
		/// Gets the error description for a field.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(string fieldName)
		{
			// An unknown name gives -1 and throws ArgumentException, instead of being passed
			// through as an index.
			int fieldNo = m_rowObject.Rowset.GetColumnList().IndexOfName(fieldName);
			if (fieldNo == -1)
				throw new ArgumentException();
			return GetFieldError(fieldNo);
		}

		/// <summary>
		/// Gets the error description for a field.
		/// </summary>
		[LocalizedDescription("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(DataField field)
		{
			// A field from another table is rejected by reference, even when it has the same
			// ordinal.
			if (!object.ReferenceEquals(field.DataTable, this.DataTable))
				throw new ArgumentException(Messages.DataFieldOwnershipError);

			return field.InternalFieldObj.GetFieldError(this.InternalRowObj);
		}

		/// <summary>
		/// <para>Sets the error description for a field in the row.</para><para><see cref="HasErrors"/> property will now be true.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(int fieldIndex, string errorMsg)
		{
			// Unlike the other overloads, the index is passed through without checking it against
			// the column list.
			m_rowObject.SetFieldError(fieldIndex, errorMsg);
		}

		/// <summary>
		/// <para>Sets the error description for a field in the row. <see cref="HasErrors"/> property will now be true.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(string fieldName, string errorMsg)
		{
			int fieldNo = m_rowObject.Rowset.GetColumnList().IndexOfName(fieldName);
			if (fieldNo == -1)
				throw new ArgumentException();
			m_rowObject.SetFieldError(fieldNo, errorMsg);
		}

		/// <summary>
		/// <para>Sets the error description for a field in the row.</para><para><see cref="HasErrors"/> property will now be true.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(DataField field, string errorMsg)
		{
			if (!object.ReferenceEquals(field.DataTable, this.DataTable))
				throw new ArgumentException(Messages.DataFieldOwnershipError);

			m_rowObject.SetFieldError(field.Ordinal, errorMsg);
		}

		/// <summary>
		/// Allows to change RowState from Unmodified to Modified without changing field values.
		/// </summary>
		[LocalizedDescription("C1DataRow.SetRowStateModified", "Allows to change RowState from Unmodified to Modified without changing field values.")]
		public void SetRowStateModified()
		{
			m_rowObject.ChangeSource();
		}

		#endregion

		#region Read-only public properties

		///<summary>
		/// Gets the C1DataTable to which the row belongs.
		///</summary>
		[LocalizedDescription("C1DataRow.DataTable", "Gets the C1DataTable to which the row belongs.")]
		public C1DataTable DataTable
		{
			get
			{
				return m_rowObject.Rowset.GetExtendedTable();
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[LocalizedDescription("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[int fieldIndex]
		{
			get
			{
				return m_rowObject[fieldIndex];
			}
			set
			{
				m_rowObject[fieldIndex] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[LocalizedDescription("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[string fieldName]
		{
			get
			{
				return m_rowObject[fieldName];
			}
			set
			{
				m_rowObject[fieldName] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[LocalizedDescription("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[DataField field]
		{
			get
			{
				if (!object.ReferenceEquals(field.DataTable, this.DataTable))
					throw new ArgumentException(Messages.DataFieldOwnershipError);

				return m_rowObject[field.Ordinal];
			}
			set
			{
				if (!object.ReferenceEquals(field.DataTable, this.DataTable))
					throw new ArgumentException(Messages.DataFieldOwnershipError);

				m_rowObject[field.Ordinal] = value;
			}
		}

		/// <summary>
		/// Gets the data stored in the row in one of the fields, in the given row version.
		/// </summary>
		public object this[DataField field, DataRowVersionEnum version]
		{
			get
			{
				if (!object.ReferenceEquals(field.DataTable, this.DataTable))
					throw new ArgumentException(Messages.DataFieldOwnershipError);

				return m_rowObject.GetValueInternal(field.Ordinal, true, version, true);
			}
		}

		/// <summary>
		/// Gets or sets all of the field values for this row through an array.
		/// </summary>
		[LocalizedDescription("C1DataRow.ItemArray", "Gets or sets all of the field values for this row through an array.")]
		public object[] ItemArray
		{
			get
			{
				object[] ar = new object[m_rowObject.Rowset.GetColumnList().Count];
				for (int i = 0; i < m_rowObject.Rowset.GetColumnList().Count; ++i)
					ar[i] = this[i];
				return ar;
			}
			set
			{
				// Extra array elements, and columns past the array's length, are skipped; each
				// assignment goes through the indexer, so field-change events fire for each one.
				for (int i = 0; i < m_rowObject.Rowset.GetColumnList().Count && i < value.Length; ++i)
					this[i] = value[i];
			}
		}

		/// <summary>
		/// Gets the current state of the row.
		/// </summary>
		[LocalizedDescription("C1DataRow.RowState", "Gets the current state of the row.")]
		public DataRowStateEnum RowState
		{
			get
			{
				return m_rowObject.RowState;
			}
		}

		/// <summary>
		/// <para>Gets a value indicating whether there are errors in some of the row field values.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.HasErrors", "Gets a value indicating whether there are errors in some of the row field values.")]
		public bool HasErrors
		{
			get
			{
				// The row error is checked first, then the fields; it returns at the first error
				// found.
				if (!DbValueHelper.IsNullOrEmptyValue(m_rowObject.RowError))
					return true;
				foreach (EntityItem fld in m_rowObject.Rowset.GetColumnList())
				{
					if (!DbValueHelper.IsNullOrEmptyValue(fld.GetFieldError(this.InternalRowObj)))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// <para>Gets or sets the custom error description for a row.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.RowError", "Gets or sets the custom error description for a row.")]
		public string RowError
		{
			get
			{
				return m_rowObject.RowError;
			}
			set
			{
				m_rowObject.RowError = value;
			}
		}

		/// <summary>
		/// <para>For a row in edit mode, gets a value indicating whether at least one of row values has been changed.</para>
		/// </summary>
		[LocalizedDescription("C1DataRow.Modified", "For a row in edit mode, gets a value indicating whether at least one of row values has been changed.")]
		public bool Modified
		{
			get
			{
				// A null ModifiedFields collection is treated the same as an empty one.
				return m_rowObject.ModifiedFields != null && m_rowObject.ModifiedFields.Count > 0;
			}
		}

		#endregion

		#region Protected methods for eventual overriding

		/// <summary>
		/// Called before a field value is changed; the value may be modified here.
		/// </summary>
		protected internal virtual void OnPreFieldChanged(int fieldNo, ref object val)
		{
			// Table logic is notified before the data sources, and both may replace the proposed
			// value through val.
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeFieldChange(this, fieldNo, ref val);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeFieldChange(this, fieldNo, ref val);
		}

		/// <summary>
		/// After a field value has been changed.
		/// </summary>
		protected internal virtual void OnPostFieldChanged(int fieldNo, object val, object oldVal)
		{
			if (this.RowsetDef != null)
				this.RowsetDef.OnPostFieldChanged(this, fieldNo, val, oldVal);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterFieldChange(this, fieldNo, val, oldVal);
		}

		/// <summary>
		/// After changes to linked rows.
		/// </summary>
		protected internal virtual void OnAfterChanges()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterChanges(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterChanges(this);
		}

		/// <summary>
		/// Before editing state used.
		/// </summary>
		protected internal virtual void OnPreBeginEdit()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeBeginEdit(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeBeginEdit(this);
		}

		/// <summary>
		/// After editing state used.
		/// </summary>
		protected internal virtual void OnPostBeginEdit()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterBeginEdit(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterBeginEdit(this);
		}

		/// <summary>
		/// Before edit has finished.
		/// </summary>
		protected internal virtual void OnPreEndEdit(bool modified)
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeEndEdit(this, modified);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeEndEdit(this, modified);
		}

		/// <summary>
		/// After edit has finished.
		/// </summary>
		protected internal virtual void OnPostEndEdit(bool modified)
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterEndEdit(this, modified);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterEndEdit(this, modified);
		}

		/// <summary>
		/// Before edit has been canceled.
		/// </summary>
		protected internal virtual void OnPreCancelEdit()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeCancelEdit(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeCancelEdit(this);
		}

		/// <summary>
		/// After edit has been canceled.
		/// </summary>
		protected internal virtual void OnPostCancelEdit()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterCancelEdit(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterCancelEdit(this);
		}

		/// <summary>
		/// Before new row is added.
		/// </summary>
		protected internal virtual void OnPreEndAddNew()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeEndAddNew(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeEndAddNew(this);
		}

		/// <summary>
		/// After new row is added.
		/// </summary>
		protected internal virtual void OnPostEndAddNew()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterEndAddNew(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterEndAddNew(this);
		}

		/// <summary>
		/// Before initital modification of row has been made.
		/// </summary>
		protected internal virtual void OnPreFirstChange()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeFirstChange(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeFirstChange(this);
		}

		/// <summary>
		/// After initital modification of row has been made.
		/// </summary>
		protected internal virtual void OnPostFirstChange()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterFirstChange(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterFirstChange(this);
		}

		/// <summary>
		/// After AddNew method has finished.
		/// </summary>
		protected internal virtual void OnPostAddNew(DataItem parentRow)
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterAddNew(this, parentRow == null ? null : parentRow.UserRowObj);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterAddNew(this, parentRow == null ? null : parentRow.UserRowObj);
		}

		/// <summary>
		/// Before row deletion started.
		/// </summary>
		protected internal virtual void OnPreDelete()
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseBeforeDelete(this);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseBeforeDelete(this);
		}

		/// <summary>
		/// After delete method has been called.
		/// </summary>
		protected internal virtual void OnPostDelete(object[] values)
		{
			if (this.RowsetDef != null)
				this.RowsetDef.RaiseAfterDelete(this, values);

			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.RaiseAfterDelete(this, values);
		}

		/// <summary>
		/// After child rows are returned.
		/// </summary>
		protected internal virtual void OnGetChildRows(ref ArrayList list, string relationName)
		{
			// Data sources run first and the data-set logic last, so the logic sees and can change
			// the list the sources built.
			foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				src.OnGetChildRows(this, ref list, relationName);

			C1DataSetLogic set = this.RowsetDef as C1DataSetLogic;
			if (set != null)
				set.RaiseGetChildRows(this, relationName, ref list);
		}

		/// <summary>
		/// After parent row is returned.
		/// </summary>
		protected internal virtual C1DataRow OnGetParentRow(string relationName)
		{
			C1DataRow row = null;

			// The data-set logic answers first; data sources are asked in order only if it returns
			// null, and the first non-null row wins.
			C1DataSetLogic set = this.RowsetDef as C1DataSetLogic;
			if (set != null)
				row = set.RaiseGetParentRow(this, relationName);

			if (row == null)
			{
				foreach (BaseDataTableSource src in this.DataTable.DataTableSources)
				{
					row = src.OnGetParentRow(this, relationName);
					if (row != null)
						break;
				}
			}

			return row;
		}

		#endregion

		#region "Old" schema interfaces support

		[EditorBrowsable(EditorBrowsableState.Never)]
		///<exclude/>
		public object GetFieldValueNotNull(int fieldIndex)
		{
			// Reads the current version with conversion; the trailing flag presumably substitutes
			// a non-null value.
			return m_rowObject.GetConvertedValue(
				fieldIndex, false, DataRowVersionEnum.Current, true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		///<exclude/>
		public void SetFieldValue(int fieldIndex, object value)
		{
			this[fieldIndex] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		///<exclude/>
		public bool IsFieldValueNull(int fieldIndex)
		{
			return this[fieldIndex] == null || Convert.IsDBNull(this[fieldIndex]);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		///<exclude/>
		public void SetFieldValueNull(int fieldIndex)
		{
			EntityItem fld = m_rowObject.Rowset.GetColumnList().GetItem(fieldIndex);
			SetNull(fld.FieldSource);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		///<exclude/>
		public bool CheckFullRowsetName(string diagramName, string entityName)
		{
			string fdn, fen;
			m_rowObject.Rowset.GetNames(out fdn, out fen);
			return diagramName == fdn && entityName == fen;
		}

		#endregion

		/// <summary>
		/// Gets the DataItem object that represents this row in IListSource data binding interface. 
		/// </summary>
		[LocalizedDescription("C1DataRow.DataItem", "Gets the object representing this row in data binding interface IList.")]
		public DataItem DataItem
		{
			get { return m_rowObject; }
		}

		/// <summary>
		/// Gets the position of the row in the C1DataRowCollection.
		/// </summary>
		[LocalizedDescription("C1DataRow.Ordinal", "Gets the position of the row in the C1DataRowCollection.")]
		public int Ordinal
		{
			get { return m_rowObject.RowNo; }
		}

		// user-specific data:
		private Object m_extendedData;
		///<exclude/>
		[LocalizedDescription("C1DataRow.ExtendedData", "Gets a collection of custom user information associated with the row.")]
		public Object ExtendedData
		{
			get { return m_extendedData; }
			set { m_extendedData = value; }
		}

        /// <summary>
        /// In case if Row is obtained from SimpleTable, provides access
        /// to corresponding DataRow.
        /// </summary> 
        /// <returns>DataRow, or null if row isn't from SimpleTable.</returns>
        public System.Data.DataRow StorageDataRow
        {
            get
            {
                // Only rows whose table is a SimpleTable have a System.Data.DataRow behind them;
                // all others return null.
                if (!(this.m_rowObject.Rowset.GetTable() is C1.Data.SchemaObjects.SimpleTable))
                    return null;

                return (System.Data.DataRow)this.m_rowObject.StorageRow;
            }
        }

		#region Internal interfaces

		internal DataItem InternalRowObj
		{
			get { return m_rowObject; }
			set { m_rowObject = value; }
		}

		#endregion
	}
}
