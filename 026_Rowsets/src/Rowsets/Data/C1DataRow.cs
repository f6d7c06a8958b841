using System.ComponentModel; 
using C1.Data.SchemaObjects;
using System.Collections;
using System.Data;
using C1.Util.Localization;
using System;
using C1.Util.Internal;
using C1.Data.CollectionServices;

namespace C1.Data
{
	/// <summary>
	/// Provides methods and properties to work with data that is contained in a C1DataTable.
	/// </summary>
	public partial class C1DataRow : ICustomTypeDescriptor, IEditableObject, IDataErrorInfo
	{
		#region Static

		
		
		#endregion


		#region Fields

		private DataItem item;

		#endregion Fields


		#region ctor/instance methods

		/// <summary>
		/// Returns a copy of this C1DataRow.
		/// </summary>
		/// <returns>A new C1DataRow instance with the same values as this C1DataRow.</returns>
		protected internal virtual C1DataRow Clone()
		{
			return (C1DataRow) MemberwiseClone();
		}


		#endregion


		#region public methods

		/// <summary>
		/// Returns c1DataRow associated with item
		/// </summary>
		/// <param name="dataItem">Item</param>
		/// <returns>C1DataRow associated with item</returns>
		public static C1DataRow FromDataItem(object dataItem)
		{
			DataItem di = dataItem as DataItem;
			if (di == null) return null;
			return di.UserRowObj;
		}

		#region Implementation of ICustomTypeDescriptor
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection(new Attribute[] {});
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
			return item.Rowset.GetItems().GetItemProperties((PropertyDescriptor[])null);
		}
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return item.Rowset.GetItems().GetItemProperties((PropertyDescriptor[])null);
		}
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion

		#region Implementation of IEditableObject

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
			this.CancelEdit();
		}
		#endregion

		#region Implementation of IDataErrorInfo

		string IDataErrorInfo.Error { get { return ((IDataErrorInfo)item).Error; } }
		string IDataErrorInfo.this[string columnName] { get { return ((IDataErrorInfo)item)[columnName]; } }
		#endregion

		internal BaseLogic RowsetDef
		{
			get
			{
				C1DataTable dt = this.DataTable;
				if (dt == null) return null;
				return dt.RowsetDef;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a specified row version exists.
		/// </summary>
		/// <param name="version">One of the <see cref="DataRowVersionEnum"/> values.</param>
		/// <returns>true if the specified row version exists; otherwise, false.</returns>
		[C1Description("C1DataRow.HasVersion", "Gets a value indicating whether a specified row version exists.")]
		public bool HasVersion(DataRowVersionEnum version)
		{
			return item.HasVersionInRowset(version);
		}

		/// <summary>
		/// Begins an edit operation on the row.
		/// </summary>
		[C1Description("C1DataRow.BeginEdit", "Begins an edit operation on the row.")]
		public void BeginEdit()
		{
			item.BeginEditInternal(false);
		}

		/// <summary>
		/// Ends the edit on the row
		/// </summary>
		/// <exception cref="ArgumentException">If failed.</exception>
		[C1Description("C1DataRow.EndEdit", "Ends the edit on the row")]
		public void EndEdit()
		{
			((IEditableObject)item).EndEdit();
		}

		/// <summary>
		/// Cancels the current edit on the row.
		/// </summary>
		[C1Description("C1DataRow.CancelEdit", "Cancels the current edit on the row.")]
		public void CancelEdit()
		{
			((IEditableObject)item).CancelEdit();
		}

		/// <summary>
		/// Deletes the row.
		/// </summary>
		[C1Description("C1DataRow.Delete", "Deletes the row.")]
		public void Delete()
		{
			// DataItem.ReloadRow runs the delete action (DeleteEdit), as IList.RemoveAt does.
			item.ReloadRow();
		}

		/// <summary>
		/// Commits all the changes made to this row since it was filled with data or the last 
		/// time <see cref="C1DataRow.AcceptChanges"/> or <see cref="C1DataRow.RejectChanges"/> was called.
		/// </summary>
		/// <exception cref="InvalidDataOperationException">if AcceptChanges cannot be done (parent relation link).</exception>
		[C1Description("C1DataRow.AcceptChanges", "Commits all the changes made to this row since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			// Rows reached through a parent relation link cannot be accepted one by one. The check
			// runs before any state changes, so a throw leaves the row exactly as it was.
			foreach (RowLink sr in this.item.Rowset.GetRowListeners())
			{
				if (sr is ParentRelationLink)
				{
					throw new InvalidDataOperationException(ResourceStrings.AcceptChangesIndividualTableMessage);
				}
			}

			// A pending proposed version means an edit is still open. Ending it first lets the
			// accept step see the edited values rather than the values from before the edit.
			if (this.item.StorageRow.HasVersion(DataRowVersion.Proposed)) this.EndEdit();
      {

        C1DataRow parentRow = null;
        // The state is captured before AcceptChangesRecursive runs, because accepting changes the
        // state. The switch below and the parent lookup both need the state from before the
        // accept.
        DataRowStateEnum state = this.RowState;

        // Only a SimpleDiagramEntityRowset carries SimpleEntityRef, so for any other rowset
        // parentRow stays null when it is passed on.
        SimpleDiagramEntityRowset simpleRowset = this.item.Rowset as SimpleDiagramEntityRowset;
        // After acceptance a deleted row no longer has a usable link, so its parent comes from
        // TargetRowBeforeDelete, which is read before the accept.
        if (state == DataRowStateEnum.Deleted && simpleRowset != null && item.TargetRowBeforeDelete != null)
          parentRow = item.TargetRowBeforeDelete.UserRowObj;

        this.item.AcceptChangesRecursive();

        // Detached and Deleted rows keep the parent found before the accept, or null. Every other
        // state looks up the related row afresh through SimpleEntityRef, after the accept.
        switch(state)
        {
          case DataRowStateEnum.Detached:
          case DataRowStateEnum.Deleted:
            break;
          default:
            if (simpleRowset != null)
            {
              DataItem row = this.item.FindChildRow(simpleRowset.SimpleEntityRef);
              if (row != null) parentRow = row.UserRowObj;
            }
            break;
        }
        // DataTable is dereferenced without a null check, so the row must still belong to a table
        // in a data set when it is accepted.
        C1DataSet ds = this.DataTable.DataSet;
        ds.SchemaDefComp.b(ds.DiagramSession, ds.DataSetDef, this.DataTable, this, parentRow);

      }
		}

		/// <summary>
		/// Rolls back all changes made to this row since it was filled with data or the last time AcceptChanges or RejectChanges was called
		/// </summary>
		/// <exception cref="InvalidDataOperationException">If row cannot be rejected (complex data) or is linked to a parent relation.</exception>
		[C1Description("C1DataRow.RejectChanges", "Rolls back all changes made to this row since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			// Complex entity rowsets reject this call outright, and the check runs before any
			// other work.
			if (item.Rowset is ComplexEntityRowset || item.Rowset is ComplexDiagramEntityRowset)
			{
				throw new InvalidDataOperationException(ResourceStrings.RejectChangesSimpleOnlyMessage);
			}

			// As in AcceptChanges, rows linked through a parent relation link cannot be rolled
			// back one by one.
			foreach (RowLink sr in item.Rowset.GetRowListeners())
			{
				if (sr is ParentRelationLink)
				{
					throw new InvalidDataOperationException(ResourceStrings.RejectChangesIndividualTableMessage);
				}
			}

			// An open edit is cancelled before the rollback, so the proposed values are discarded
			// instead of being kept.
			if (item.StorageRow.HasVersion(DataRowVersion.Proposed)) this.CancelEdit();

      {
        C1DataRow parentRow = null;
        // The state is taken before RestoreDeletedRow changes it. An Added row's related row must
        // be found now, because after the rollback the row may no longer be reachable.
        DataRowStateEnum state = this.RowState;

        SimpleDiagramEntityRowset simpleRowset = this.item.Rowset as SimpleDiagramEntityRowset;
        if (state == DataRowStateEnum.Added && simpleRowset != null)
        {
          DataItem row = this.item.FindChildRow(simpleRowset.SimpleEntityRef);
          if (row != null) parentRow = row.UserRowObj;
        }
        this.item.RestoreDeletedRow();
        // Added and Detached rows keep the parent found before the rollback. For every other state
        // the related row is looked up again after the rollback.
        switch(state)
        {
          case DataRowStateEnum.Added:
          case DataRowStateEnum.Detached:
            break;
          default:
            if (simpleRowset != null)
            {
              DataItem row = this.item.FindChildRow(simpleRowset.SimpleEntityRef);
              if (row != null) parentRow = row.UserRowObj;
            }
            break;
        }      
        // The rowset edit is committed before the data set is notified, so listeners see the
        // rolled-back values.
        this.item.Rowset.CommitEdit();
        C1DataSet ds = this.DataTable.DataSet;
        ds.SchemaDefComp.a(ds.DiagramSession, ds.DataSetDef, this.DataTable, this, parentRow);
      }
		}

		/// <summary>
		/// Refreshes field values in the row.
		/// </summary>
		[C1Description("C1DataRow.Refresh", "Refreshes field values in the row.")]
		public void Refresh()
		{
			// DataItem.DeleteRow runs the recalculating action (RowsetView), not a delete.
			this.item.DeleteRow();
		}

    /// <summary>
    /// Gets the parent row of this C1DataRow using the specified relation.
    /// </summary>
    /// <param name="relationName">Name of the relation.</param>
    /// <returns>parent C1DataRow</returns>
    [C1Description("C1DataRow.GetParentRow", "Gets the parent row of this C1DataRow using the specified relation.")]
    public C1DataRow GetParentRow(string relationName)
    {
      RowsetBase parentRowset = this.item.Rowset.FindRowset(relationName);
      // An unknown relation name throws, while a relation that resolves to no parent row returns
      // null.
      if (parentRowset == null) throw new System.ArgumentException();

      int rowNo = this.item.Rowset.FindRelatedRow(relationName, this.item.RowNo);
      // A negative or out-of-range row number from FindRelatedRow means there is no parent, and
      // the method returns null instead of throwing.
      if (rowNo < 0 || rowNo >= parentRowset.GetItems().Count)
      {
        return null;
      }
      DataItem dr = (DataItem)parentRowset.GetItems()[rowNo];
      return dr.UserRowObj;
    }

    /// <summary>
    /// Gets the parent row of this C1DataRow using the default relation.
    /// </summary>
    /// <returns>parent C1DataRow</returns>
    [C1Description("C1DataRow.GetParentRow", "Gets the parent row of this C1DataRow using the specified relation.")]
    public C1DataRow GetParentRow()
    {
      // The empty name selects the default relation, whatever FindRowset maps it to.
      return this.GetParentRow(String.Empty);
    }

    /// <summary>
    ///  Gets the child rows of this C1DataRow using the specified relation.
    /// </summary>
    /// <param name="relationName">Name of the relation.</param>
    /// <returns>array of child C1DataRow</returns>
    [C1Description("C1DataRow.GetChildRows", "Gets the child rows of this C1DataRow using the specified relation.")]
    public C1DataRow[] GetChildRows(string relationName)
    {
      RowsetBase childRowset = this.item.Rowset.FindChildRowset(relationName);
      // An unknown relation throws. A known relation with no related rows returns an empty array,
      // never null.
      if (childRowset == null) throw new System.ArgumentException();

      int[] rowNos = this.item.Rowset.FindRelatedRows(relationName, item.RowNo);
      if (rowNos == null) return new C1DataRow[0];

      C1DataRow[] res = new C1DataRow[rowNos.Length];
      for (int i = 0; i < rowNos.Length; i++)
      {
        int rowNo = rowNos[i];
        // Each row number is used as an index into the child rowset's items without a bounds
        // check.
        res[i] = ((DataItem)childRowset.GetItems()[rowNo]).UserRowObj;
      }
      return res;
    }

    /// <summary>
    /// Gets the child rows of this C1DataRow using the default relation.
    /// </summary>
    /// <returns>array of child C1DataRow</returns>
    [C1Description("C1DataRow.GetChildRows", "Gets the child rows of this C1DataRow using the specified relation.")]
    public C1DataRow[] GetChildRows()
    {
      // The empty name selects the default relation.
      return this.GetChildRows(String.Empty);
    }

		/// <summary>
		/// Sets the value of the specified field to null.
		/// </summary>
		/// <param name="field">The <see cref="DataField"/> in which to set the specified value.</param>
		[C1Description("C1DataRow.SetNull", "Sets the value of the specified field to null.")]
		public void SetNull(DataField field)
		{
			// Null is stored as DBNull.Value, not as a CLR null.
			this.item.SetValue(field.Ordinal, System.Convert.DBNull);
		}

		/// <summary>
		/// Clears the errors for the row, including the <see cref="RowError"/> and errors set with SetFieldError.
		/// </summary>
		[C1Description("C1DataRow.ClearErrors", "Clears the errors for the row, including the RowError and errors set with SetFieldError.")]
		public void ClearErrors()
		{
			// Field errors are cleared first and the row error last, so both kinds of error end up
			// empty.
			this.item.ClearFieldErrors();
			this.item.RowError = "";
		}

		/// <summary>
		/// Gets an array of fields that have errors in this row.
		/// </summary>
		/// <returns>An array of <see cref="DataField"/> fields. If there are no errors, an empty array is returned.</returns>
		[C1Description("C1DataRow.GetFieldsInError", "Gets an array of fields that have errors in this row.")]
		public DataField[] GetFieldsInError()
		{
			ArrayList list = new ArrayList();
			foreach (RowsetField fld in this.item.Rowset.GetFieldList())
			{
				// A field counts as in error when FormatValue returns a value that is neither null
				// nor empty for this row. The result keeps field list order.
				if (!DbValueHelper.IsNullOrEmptyValue((object)fld.FormatValue(this.InternalRowObj)))
				{
					list.Add(fld.PublicField());
				}
			}
			return (DataField[])list.ToArray(typeof(DataField));
		}

		/// <summary>
		/// Gets the error description for a field.
		/// </summary>
		/// <param name="fieldIndex">The field position which provides the error message to return.</param>
		/// <returns>The error description.</returns>
		/// <exception cref="ArgumentException"> Value of the <paramref name="fieldIndex"/>
		/// parameter is greater than the number of fields in the table.</exception>
		[C1Description("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(int fieldIndex)
		{
			// Valid indexes run from 0 to Count - 1. Anything outside that range throws before the
			// field list is indexed.
			if (fieldIndex < 0 || fieldIndex >= this.item.Rowset.GetFieldList().Count)
			{
				throw new ArgumentException();
			}
			DataField field = this.item.Rowset.GetFieldList().a(fieldIndex).PublicField();
			return this.GetFieldError(field);
		}

		/// <summary>
		/// Gets the error description for a field.
		/// </summary>
		/// <param name="fieldName">The name of the field to return.</param>
		/// <returns>The error description or string.Empty if no error was found.</returns>
		/// <exception cref="ArgumentException"> <paramref name="fieldName"/> is not a valid field name.</exception>
		[C1Description("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(string fieldName)
		{
			// A lookup by name returns -1 for an unknown name, which is turned into an
			// ArgumentException.
			int fieldNo = item.Rowset.GetFieldList().a(fieldName);
			if (fieldNo == -1) throw new ArgumentException();
			// This calls the int overload, which checks the range again and then goes through the
			// DataField overload.
			return this.GetFieldError(fieldNo);
		}

		/// <summary>
		/// Gets the error description for a field.
		/// </summary>
		/// <param name="field">The field in the DataColumn from which to retrieve the error description.</param>
		/// <returns>The error description or string.Empty if no error was found.</returns>
		/// <exception cref="ArgumentException">Column <paramref name="field"/> does not belong to this C1DataTable.</exception>
		[C1Description("C1DataRow.GetFieldError", "Gets the error description for a field.")]
		public string GetFieldError(DataField field)
		{
			// The field must belong to this row's own table, compared by reference. A field of the
			// same name from another table is rejected.
			if ((object)field.DataTable != (object)this.DataTable) throw new ArgumentException(ResourceStrings.DataFieldOwnerMessage);
			return field.InternalFieldObj.FormatValue(this.InternalRowObj);
		}

		/// <summary>
		/// Sets the error description for a field in the row.
		/// </summary>
		/// <param name="fieldIndex">The field position where the error is to be set.</param>
		/// <param name="errorMsg">The custom error description.</param>
		/// <exception cref="ArgumentException"> Value of the <paramref name="fieldIndex"/>
		/// parameter is greater than the number of fields in the table.</exception>
		[C1Description("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(int fieldIndex, string errorMsg)
		{
			this.item.SetFieldError(fieldIndex, errorMsg);
		}

		/// <summary>
		/// Sets the error description for a field in the row.
		/// </summary>
		/// <param name="fieldName">The name of the field to find.</param>
		/// <param name="errorMsg">The error to set.</param>
		/// <exception cref="ArgumentException"> <paramref name="fieldName"/> is not a valid
		/// field name.</exception>
		[C1Description("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(string fieldName, string errorMsg)
		{
			// An unknown name gives -1, which throws before any error is stored.
			int fieldIndex = this.item.Rowset.GetFieldList().a(fieldName);
			if (fieldIndex == -1) throw new ArgumentException();
			this.item.SetFieldError(fieldIndex, errorMsg);
		}

		/// <summary>
		/// Sets the error description for a column in the row.
		/// </summary>
		/// <param name="field">The field to set the error on.</param>
		/// <param name="errorMsg">The error to set.</param>
		/// <exception cref="ArgumentException">Column <paramref name="field"/> does not belong to this C1DataTable.</exception>
		[C1Description("C1DataRow.SetFieldError", "Sets the error description for a field in the row.")]
		public void SetFieldError(DataField field, string errorMsg)
		{
			// The field must belong to this row's own table, compared by reference.
			if ((object)field.DataTable != (object)this.DataTable) throw new ArgumentException(ResourceStrings.DataFieldOwnerMessage);
			this.item.SetFieldError(field.Ordinal, errorMsg);
		}


		/// <summary>
		/// Allows to change RowState from Unmodified to Modified without changing field values.
		/// </summary>
		[C1Description("C1DataRow.SetRowStateModified", "Allows to change RowState from Unmodified to Modified without changing field values.")]
		public void SetRowStateModified()
		{
			// Marks the row as edited so its state can become Modified while every field value
			// stays the same.
			this.item.EnsureRowEdited();
		}

		#endregion public methods

		#region public properties

		/// <summary>
		/// Gets the C1DataTable to which the row belongs.
		/// </summary>
		/// <value>The C1DataTable to which the row belongs.</value>
		[C1Description("C1DataRow.DataTable", "Gets the C1DataTable to which the row belongs.")]
		public C1DataTable DataTable 
		{
			get 
			{
				// The table is resolved through the rowset on every call, so it follows the item
				// the row currently wraps.
				return this.item.Rowset.GetClientTable();
			}
		}


		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[C1Description("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[int fieldIndex] 
		{
			get 
			{
				return item[fieldIndex];
			}
			set 
			{
				item[fieldIndex] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[C1Description("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[string fieldName]
		{
			set 
			{
				item[fieldName] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the row in one of the fields.
		/// </summary>
		[C1Description("C1DataRow.Item", "Gets or sets the data stored in the row in one of the fields.")]
		public object this[DataField field]
		{
			set 
			{
				// A field from another table throws before any value is written.
				if ((object)field.DataTable != (object)this.DataTable) throw new ArgumentException(ResourceStrings.DataFieldOwnerMessage);
				item[field.Ordinal] = value;
			}
		}

		/// <summary>
		/// Gets or sets all of the field values for this row through an array.
		/// </summary>
		[C1Description("C1DataRow.ItemArray", "Gets or sets all of the field values for this row through an array.")]
		public object[] ItemArray
		{
			set 
			{
				// The setter stops at the shorter of the field count and the array length. Extra
				// array elements are ignored, and fields past the end of a short array keep their
				// values. For example, 3 fields and 5 values write 3 values, and 5 fields and 2
				// values write 2 values. A null array throws.
				for (int i = 0; i < (item.Rowset.GetFieldList().Count) && i < value.Length; i++)
				{
					// Each value goes through the indexer, so field-change events fire once per
					// field.
					this[i] = value[i];
				}
			}
			get 
			{
				object[] res = new object[item.Rowset.GetFieldList().Count];
				// Reads each field through this[i]. The array length equals the field count.
				for (int i = 0; i < item.Rowset.GetFieldList().Count; i++) res[i] = this[i];
				return res;
			}
		}

		/// <summary>
		/// Gets the current state of the row.
		/// </summary>
		[C1Description("C1DataRow.RowState", "Gets the current state of the row.")]
		public DataRowStateEnum RowState 
		{
			get 
			{
				return this.item.RowState;
			}
		}

		/// <summary>
		/// Gets a value indicating whether there are errors in one of the row field values.
		/// </summary>
		[C1Description("C1DataRow.HasErrors", "Gets a value indicating whether there are errors in some of the row field values.")]
		public bool HasErrors 
		{
			get 
			{
				// A row error that is not empty is enough. The field loop runs only when there is
				// no row error.
				if (!DbValueHelper.IsNullOrEmptyValue((object)this.item.RowError))
					return true;

				foreach (RowsetField fld in item.Rowset.GetFieldList())
			  {
			    // Uses the same per-field test as GetFieldsInError, and returns at the first
			    // match.
			    if (!DbValueHelper.IsNullOrEmptyValue((object)fld.FormatValue(InternalRowObj)))
			    {
			      return true;
			    }
			  }
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the custom error description for a row.
		/// </summary>
		[C1Description("C1DataRow.RowError", "Gets or sets the custom error description for a row.")]
		public string RowError
		{
			get 
			{
				return this.item.RowError;
			}
			set 
			{
				this.item.RowError = value;
			}
		}

		/// <summary>
		/// For a row in edit mode, gets a value indicating whether at least one of row values has been changed.
		/// </summary>
		[C1Description("C1DataRow.Modified", "For a row in edit mode, gets a value indicating whether at least one of row values has been changed.")]
		public bool Modified
		{
			get
			{
				// A null ModifiedFields list and an empty one both count as unmodified.
				return ((this.item.ModifiedFields != null) && (this.item.ModifiedFields.Count != 0));
			}
		}
		#endregion public properties

		#region protected methods


		/// <summary>
		/// Called before one of the row fields is changed
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreFieldChanged(int fieldNo, ref object val)
		{
			// The table's logic is raised first, then each bound source in order. val is passed by
			// reference, so a handler can replace the value that will be stored, and later
			// handlers see the replaced value.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeFieldChange(this, fieldNo, ref val);
			}

			// DataTable is not null-checked here, so a row that is not in a table throws. The same
			// holds for every event method below.
			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeFieldChange(this, fieldNo, ref val);
			}
		}

		/// <summary>
		/// Called after one of the row fields is changed.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostFieldChanged(int fieldNo, object val, object oldVal)
		{
			// After the change, the logic is notified before the bound sources, with both the new
			// value and the old one.
			if (RowsetDef != null)
			{
				RowsetDef.OnPostFieldChanged(this, fieldNo, val, oldVal);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterFieldChange(this, fieldNo, val, oldVal);
			}
		}

		/// <summary>
		/// Called after one of the row changes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnAfterChanges()
		{
			// The same order applies here: the table logic first, then each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterChanges(this);
			}
			
			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterChanges(this);
			}
		}

		/// <summary>
		/// Called before an edit operation begins on the row.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreBeginEdit()
		{
			// The before-event goes to the table logic and then to each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeBeginEdit(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeBeginEdit(this);
			}
		}

		/// <summary>
		/// Called after an edit operation begins on the row.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostBeginEdit()
		{
			// The after-event goes to the table logic and then to each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterBeginEdit(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterBeginEdit(this);
			}
		}

		/// <summary>
		/// Called before one of the row changes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreEndEdit(bool modified)
		{
			// modified is passed unchanged to the table logic and to every source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeEndEdit (this, modified);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeEndEdit(this, modified);
			}
		}

		/// <summary>
		/// Called after one of the row changes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostEndEdit(bool modified)
		{
			// modified is passed unchanged to the table logic and then to every source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterEndEdit(this, modified);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterEndEdit(this, modified);
			}
		}

		/// <summary>
		/// Called before one of the row changes canceled.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreCancelEdit()
		{
			// The before-cancel event goes to the table logic first, then to each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeCancelEdit(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeCancelEdit(this);
			}
		}
		/// <summary>
		/// Called after one of the row changes canceled.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostCancelEdit()
		{
			// The after-cancel event goes to the table logic first, then to each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterCancelEdit(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterCancelEdit(this);
			}
		}

		/// <summary>
		/// Called before the add new operation on the row is finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreEndAddNew()
		{
			// The before event for ending an add-new goes to the table logic first, then to each
			// bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeEndAddNew(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeEndAddNew(this);
			}
		}

		/// <summary>
		/// Called after the add new operation on the row is finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostEndAddNew()
		{
			// The after event for ending an add-new goes to the table logic first, then to each
			// bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterEndAddNew(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterEndAddNew(this);
			}
		}

		/// <summary>
		/// Called before one of the row fields is changed
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreFirstChange()
		{
			// The before event for a first change goes to the table logic first, then to each
			// bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeFirstChange(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeFirstChange(this);
			}
		}

		/// <summary>
		/// Called after one of the row fields is changed.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostFirstChange()
		{
			// The after event for a first change goes to the table logic first, then to each bound
			// source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterFirstChange(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterFirstChange(this);
			}
		}


		/// <summary>
		/// Called after one of the row add new changes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostAddNew(DataItem parentRow)
		{
			// A null parentRow is passed on as a null parent, so listeners must accept a new row
			// that has no parent.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterAddNew(this, parentRow == null ? null : parentRow.UserRowObj);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterAddNew(this, parentRow == null ? null : parentRow.UserRowObj);
			}
		}

		/// <summary>
		/// Called before one of the row deletes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPreDelete()
		{
			// The before-delete event goes to the table logic first, then to each bound source.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseBeforeDelete(this);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseBeforeDelete(this);
			}
		}
		
		/// <summary>
		/// Called after one of the row deletes are finalized.
		/// Embedded event call.
		/// </summary>
		protected internal virtual void OnPostDelete(object[] values)
		{
			// values holds the row's data from before the delete and is given to every listener.
			if (this.RowsetDef != null)
			{
				this.RowsetDef.RaiseAfterDelete(this, values);
			}

			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.RaiseAfterDelete(this, values);
			}
		}

		/// <summary>
		/// Gets linked rows
		/// </summary>
		/// <param name="list">Array into which child rows are added</param>
		/// <param name="relationName">Relation name</param>
		protected internal virtual void OnGetChildRows(ref ArrayList list, string relationName)
		{
			// Here the bound sources run first and data set logic runs last. This is the reverse
			// of the other events, so the data set handler sees every row the sources added to
			// list.
			foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
			{
				ds.OnGetChildRows(this, ref list, relationName);
			}
			// Only C1DataSetLogic raises this event. Other logic types add no rows.
			var ds2 = this.RowsetDef as C1DataSetLogic;
			if (ds2 != null) ds2.RaiseGetChildRows(this, relationName, ref list);
		}

		/// <summary>
		/// Gets linked row
		/// </summary>
		/// <param name="relationName"></param>
		protected internal virtual C1DataRow OnGetParentRow(string relationName)
		{
			C1DataRow parentRow = null;

			// Data set logic gets the first chance to supply the parent.
			var ds2 = this.RowsetDef as C1DataSetLogic;
			if (ds2 != null)
			{
				parentRow = ds2.RaiseGetParentRow(this, relationName);
			}

			if (parentRow == null)
			{
				// If the data set logic returns no parent, the sources are asked in order, and the
				// first one that does not return null wins.
				foreach (BaseDataTableSource ds in this.DataTable.DataTableSources)
				{
					parentRow = ds.OnGetParentRow(this, relationName);
					if (parentRow != null)
						break;
				}
			}

			return parentRow;
		}

		#endregion protected methods

		#region add

		#region deprecated

		/// <summary>
		/// Gets the field value of the specified field. If value is null - return default value for the field type
		/// </summary>
		/// <param name="fieldIndex">Field index</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetFieldValueNotNull(int fieldIndex)
		{
			// The current version is read, with a default substituted for null as the summary
			// describes.
			return this.item.GetConvertedValue(fieldIndex, false, DataRowVersionEnum.Current, true);
		}

		/// <summary>
		/// Sets the value of the specified field.
		/// </summary>
		/// <param name="fieldIndex">Index of the field to set</param>
		/// <param name="value">value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFieldValue(int fieldIndex, object value)
		{
			this[fieldIndex] = value;
		}

		/// <summary>
		/// Determines whether the specified field is null
		/// Deprecated. Use IsNull method instead
		/// </summary>
		/// <param name="fieldIndex">Index of the field to set</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsFieldValueNull(int fieldIndex)
		{
			return IsNull(fieldIndex);
		}

		/// <summary>
		/// Sets the value of the specified field to null.
		/// Deprecated. Use SetNull method instead.
		/// </summary>
		/// <param name="fieldIndex">field index</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFieldValueNull(int fieldIndex)
		{
			// The index is not range-checked here before the field lookup.
			RowsetField fld = this.item.Rowset.GetFieldList().a(fieldIndex);
			this.SetNull(fld.PublicField());
		}

		/// <summary>
		/// Checks the row belongs to specified rowset.
		/// This method is used internally.
		/// </summary>
		/// <param name="diagramName"></param>
		/// <param name="entityName"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CheckFullRowsetName(string diagramName, string entityName)
		{
			string s1, s2;
			this.item.Rowset.GetSchemaNames(out s1, out s2);
			// Both the diagram name and the entity name must match exactly. The comparison is
			// ordinal and case-sensitive.
			return (diagramName == s1 && entityName == s2);
		}
		#endregion deprecated
		#endregion add


		#region Internal Fields
		
		#endregion Internal Fields

		#region Internal Properties

		internal DataItem InternalRowObj
		{
			get { return this.item; }
			// Replacing the item re-targets this row object. Every member reads through item on
			// each call.
			set { this.item = value; }
		}
		#endregion Internal Properties

		#region Public Members

		/// <summary>
		/// Gets the object representing this row in data binding interface IList.
		/// </summary>
		[C1Description("C1DataRow.DataItem", "Gets the object representing this row in data binding interface IList.")]
		public DataItem DataItem
		{
			get
			{
				return item;
			}
		}

		/// <summary>
		/// Gets the position of the row in the C1DataRowCollection.
		/// </summary>
		[C1Description("C1DataRow.Ordinal", "Gets the position of the row in the C1DataRowCollection.")]
		public int Ordinal
		{
			get
			{
				return item.RowNo;
			}
		}

		/// <summary>
		/// Collection of custom user information associated with the row.
		/// </summary>
		[C1Description("C1DataRow.ExtendedData", "Gets a collection of custom user information associated with the row.")]
		public object ExtendedData
		{
			get { return extendedData; }
			set { extendedData = value; }
		}
		object extendedData;

		
		/// <summary>
		/// get native row used by row by ADO.NET or null if row is a proxy to a C1 diagram entity table
		/// </summary>
		public DataRow StorageDataRow
		{
			get
			{
				// Only rowsets backed by a SimpleTable have an ADO.NET row. Every other rowset
				// returns null.
				if (!(this.item.Rowset.SchemaObject() is C1.Data.SchemaObjects.SimpleTable)) return null;
				return this.item.StorageRow;
			}
		}

		#endregion
	}
}
