namespace C1.C1DataExtender
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using C1.C1DataExtender.Design;

	/// <summary>
	/// Represents a row in the <see cref="C1DataView"/> table and provides mechanisms for exposing information about it to data-bound controls. This class implements the <see cref="IRowAccessor"/>, <see cref="System.ComponentModel.ICustomTypeDescriptor"/> and <see cref="IEditableObject"/> interfaces.
	/// </summary>
	public class C1ViewRow : IEditableObject, ICustomTypeDescriptor, IKeyValueSource, IRowAccessor
	{
		private CompositeRow compositeRow;
		private C1DataView view;
		private BaseRowCollection baseRows;
		/// <summary>
		/// Snapshot of the effective sort key values, taken in Initialize and on each
		/// CaptureKeyValues call. After edits it can differ from the current values.
		/// </summary>
		private object[] storedKeyValues = new object[0];
		/// <summary>
		/// Keeps EndEdit from re-entering when handlers or constraint checks end the edit again.
		/// </summary>
		private bool isEndingEdit;

		/// <summary>
		/// Rows are created empty and must go through Initialize before use. Derived row types can
		/// still reach this constructor.
		/// </summary>
		protected internal C1ViewRow()
		{
		}

		internal void Initialize(C1DataView view, CompositeRow compositeRow)
		{
			if(view == null || compositeRow == null) throw new ArgumentNullException();
			this.compositeRow = compositeRow;
			this.view = view;
			this.baseRows = new BaseRowCollection(this);
			// Captured at once so the stored key holds the row's values from creation on.
			this.CaptureKeyValues();
		}

		/// <summary>
		/// Retrieves the view of which this <see cref="C1ViewRow"/> object holds a row.
		/// </summary>
		public C1DataView View
		{
			get
			{
				return this.view;
			}
		}

		/// <summary>
		/// Gets the collection of data rows which are "glued" together to build a single view row of this view.
		/// </summary>
		public BaseRowCollection BaseRows
		{
			get
			{
				return this.baseRows;
			}
		}

		/// <summary>
		/// Gets or sets the data for the specified view column in the current row.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// The column is read-only.
		/// </exception>
		/// <exception cref="ColumnConstraintException">
		/// The <paramref name="value"/> violates the <see cref="C1ViewColumn.ConstraintExpression"/>.
		/// </exception>
		/// <exception cref="RowConstraintException">
		/// The row violates the <see cref="C1DataView.ConstraintExpression"/>.
		/// </exception>
		public object this[C1ViewColumn column]
		{
			get
			{
				Trace.WriteLineIf(column.ColumnName == "SupplierID", "Enter Get" + DateTime.Now.Ticks.ToString());
				// The calculation expression replaces the base value, and CalculateColumn handlers
				// can replace that result again. Handlers therefore see the calculated value.
				object value = CompositeViewRow[column.CompositeViewColumn, this.View, this];
				if(column.CalculationExpression.IsDefined)
				{
					ColumnExpression3 evaluator = (ColumnExpression3)column.CalculationExpression.Evaluator;
					value = evaluator.GetColumnExpressionValue(this, column, value);
				}
				if(column.RaiseCalculateColumnEvents && column.DataView != null)
				{
					C1ViewColumnCalculateEventArgs args = column.DataView.CreateCrudeCalculateColumnEventArgs();
					args.Initialize(column, this, value);
					column.DataView.RaiseCalculateColumn(args);
					value = args.Value;
				}
				Trace.WriteLineIf(column.ColumnName == "SupplierID", "Exit Get, result is " + (value == null ? "NULL" : "not null"));
				return value;
			}
			set
			{
				// Read-only columns are rejected before any conversion or event.
				if(column.ReadOnly) throw new System.InvalidOperationException("Can't write to readonly column.");
				object newValue = value;
				// The value is converted to the column's DataType in the view's locale before
				// handlers see it.
				StringHelper.b(ref newValue, column.DataType, this.View.Locale);
				// The old value is read through the getter, so it includes calculation and
				// CalculateColumn results.
				object oldValue = this[column];
				C1ViewColumnChangeEventArgs args = this.View.CreateCrudeColumnChangeEventArgs();
				args.Initialize(column, this, oldValue, newValue);
				this.OnColumnChanging(args);
				// ColumnChanging handlers may replace the value. The constraint is checked against
				// that replacement, and a violation throws before anything is written.
				newValue = args.NewValue;
				this.CheckColumnConstraint(column, newValue);
				// When the row reports FetchMode2.Never, the setter opens its own edit around this
				// one write. A failed write cancels that edit and rethrows. EndEdit, which can
				// throw constraint exceptions, still runs if a ColumnChanged handler throws.
				bool startedEdit = CompositeViewRow.EditMode == FetchMode2.Never;
				if(startedEdit) this.BeginEdit();
				try
				{
					CompositeViewRow[column.CompositeViewColumn, this.View, this] = newValue;
				}
				catch
				{
					if(startedEdit) this.CancelEdit();
					throw;
				}
				try
				{
					this.OnColumnChanged(args);
				}
				finally
				{
					if(startedEdit) this.EndEdit();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the ordinal column as specified by <paramref name="columnIndex"/>.
		/// </summary>
		/// <remarks>
		/// <para>For more details on the setter of this indexer, see the <see cref="this[C1ViewColumn]"/> indexer.</para>
		/// </remarks>
		public object this[int columnIndex]
		{
			get
			{
				return this[this.View.Columns[columnIndex]];
			}
			set
			{
				this[this.View.Columns[columnIndex]] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data stored in the column as specified by <paramref name="columnName"/>.
		/// </summary>
		/// <remarks>
		/// <para>For more details on the setter of this indexer, see the <see cref="this[C1ViewColumn]"/> indexer.</para>
		/// </remarks>
		public object this[string columnName]
		{
			get
			{
				return this[this.View.Columns[columnName]];
			}
			set
			{
				this[this.View.Columns[columnName]] = value;
			}
		}

		/// <summary>
		/// Gets or sets all of the values for the row through an array.
		/// </summary>
		/// <remarks>
		/// <para><see langword="null"/> elements and read-only columns are skipped when setting the values.</para>
		/// <para>For more details on the setter of this property, see the <see cref="this[C1ViewColumn]"/> indexer.</para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="value"/> is <see langword="null"/>.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// There are more objects in the array than there are columns in the view.
		/// </exception>
		public object[] ItemArray
		{
			get
			{
				// Values go through the column indexer, so calculated values are included.
				object[] values = new object[this.View.Columns.Count];
				for(int index = 0; index < values.Length; index++)
				{
					values[index] = this[this.View.Columns[index]];
				}
				return values;
			}
			set
			{
				if(value == null) throw new ArgumentNullException();
				// A shorter array is allowed. With five columns, three values set columns 0 to 2
				// and leave the rest as they are; six values throw.
				if(this.View.Columns.Count < value.Length) throw new ArgumentException("Number of elements in item array is greater than number of columns.");
				// All assignments share one edit when it is opened here, and any failure cancels
				// the whole edit and rethrows. A null element leaves its column unchanged.
				bool startedEdit = CompositeViewRow.EditMode == FetchMode2.Never;
				if(startedEdit) this.BeginEdit();
				try
				{
					for(int index = 0; index < value.Length; index++)
					{
						C1ViewColumn column = View.Columns[index];
						if(value[index] != null && !column.ReadOnly) this[column] = value[index];
					}
				}
				catch
				{
					if(startedEdit) this.CancelEdit();
					throw;
				}
				if(startedEdit) this.EndEdit();
			}
		}

		/// <summary>
		/// Gets the array of all primary key column values of this row.
		/// </summary>
		public object[] PrimaryKeyValue
		{
			get
			{
				return this.GetValues(this.View.PrimaryKey);
			}
		}

		/// <summary>
		/// Gets the array of all sort key column values of this row.
		/// </summary>
		public object[] SortKeyValue
		{
			get
			{
				// Under the default sort there is no sort key, so an empty array is returned.
				if(this.View.IsDefaultSort) return new object[0];
				object[] values = new object[this.View.SortColumnsDefined.Count];
				for(int index = 0; index < values.Length; index++)
				{
					values[index] = this[this.View.SortColumnsDefined.ItemAt(index).Column];
				}
				return values;
			}
		}

		/// <summary>
		/// Begins an edit operation on a <see cref="C1ViewRow"/> object.
		/// </summary>
		public void BeginEdit()
		{
			CompositeViewRow.BeginEdit(this.View, this);
		}

		/// <summary>
		/// Cancels the current edit on the row.
		/// </summary>
		public void CancelEdit()
		{
			CompositeViewRow.CancelEdit();
		}

		/// <summary>
		/// Ends the edit occurring on the row.
		/// </summary>
		/// <exception cref="ColumnConstraintException">
		/// A column value violates the <see cref="C1ViewColumn.ConstraintExpression"/>.
		/// </exception>
		/// <exception cref="RowConstraintException">
		/// The row violates the <see cref="C1DataView.ConstraintExpression"/>.
		/// </exception>
		public void EndEdit()
		{
			// Does nothing while already ending an edit or when the row reports FetchMode2.Never.
			if(this.isEndingEdit || CompositeViewRow.EditMode == FetchMode2.Never) return;
			this.isEndingEdit = true;
			try
			{
				bool hasChanges = CompositeViewRow.HasChanges;
				C1ViewRowChangeEventArgs args = this.View.CreateCrudeRowChangeEventArgs();
				// FetchMode2.Always reports the action as Add; any other mode reports Change.
				args.Initialize(this, CompositeViewRow.EditMode == FetchMode2.Always ? C1ViewRowActionEnum.Add : C1ViewRowActionEnum.Change);
				// Constraints and RowChanging run only when CompositeViewRow.HasChanges is true, and
				// before d(). A violation or a throwing handler leaves the edit open. RowChanged
				// reuses the same arguments after d().
				if(hasChanges)
				{
					this.CheckConstraints();
					this.OnRowChanging(args);
				}
				CompositeViewRow.EndEdit();
				if(hasChanges) this.OnRowChanged(args);
			}
			finally
			{
				this.isEndingEdit = false;
			}
		}

		/// <summary>
		/// Deletes this row.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Row deletion is prohibited.
		/// </exception>
		public void Delete()
		{
			// Checked before any event, so a prohibited delete raises neither RowChanging nor
			// RowChanged. A RowChanging handler that throws stops the delete before f() runs.
			if(!this.AllowDelete) throw new System.InvalidOperationException("Row deletion is prohibited.");
			C1ViewRowChangeEventArgs args = this.View.CreateCrudeRowChangeEventArgs();
			args.Initialize(this, C1ViewRowActionEnum.Delete);
			this.OnRowChanging(args);
			CompositeViewRow.Remove();
			this.OnRowChanged(args);
		}

		/// <summary>
		/// Gets an array of child rows for a specified <see cref="C1ViewRelation"/> object.
		/// </summary>
		/// <param name="relation">The C1ViewRelation to use to get the child rows for.</param>
		public C1ViewRow[] GetChildRows(C1ViewRelation relation)
		{
			// The relation must start at this row's view. The array is created with the child
			// view's row type, so it can be cast to an array of that row type.
			if(relation.ParentView != this.View) throw new ArgumentException("The specified C1ViewRelation doesn't correspond to the specified C1DataView.");
			System.Collections.Generic.IList<C1ViewRow> rows = relation.ChildView.GetRelatedRows(this, relation);
			System.Type rowType = relation.ChildView.GetRowType();
			C1ViewRow[] result = (C1ViewRow[])System.Array.CreateInstance(rowType, rows.Count);
			rows.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Gets an array of child rows through the first active child relation of the current <see cref="C1DataView"/>.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// There isn't an active child relation for the <see cref="C1DataView"/>.
		/// </exception>
		public C1ViewRow[] GetChildRows()
		{
			C1ViewRelation activeRelation = null;
			// The first active relation in ChildRelations order is used, and inactive ones are
			// skipped.
			foreach(C1ViewRelation relation in this.View.ChildRelations)
			{
				if(relation.IsActive)
				{
					activeRelation = relation;
					break;
				}
			}
			if(activeRelation == null) throw new InvalidOperationException("There is no active child relation for this C1DataView.");
			return this.GetChildRows(activeRelation);
		}

		/// <summary>
		/// Gets an array of parent rows through the <see cref="C1DataView.ParentRelation"/> of the view.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// There isn't a parent relation for the <see cref="C1DataView"/>.
		/// </exception>
		public C1ViewRow[] GetParentRows()
		{
			if(this.View.ParentRelation == null) throw new InvalidOperationException("There is no parent relation for this C1DataView.");
			System.Collections.Generic.IList<C1ViewRow> rows = this.View.ParentRelation.ParentView.GetRelatedRows(this, this.View.ParentRelation);
			System.Type rowType = this.View.ParentRelation.ParentView.GetRowType();
			C1ViewRow[] result = (C1ViewRow[])System.Array.CreateInstance(rowType, rows.Count);
			rows.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Gets the first parent row through the <see cref="C1DataView.ParentRelation"/> of the view.
		/// </summary>
		/// <returns>The parent <see cref="C1ViewRow"/> of this <see cref="C1ViewRow"/>, or <see langword="null"/> if there is none.</returns>
		public C1ViewRow GetParentRow()
		{
			C1ViewRow[] rows = this.GetParentRows();
			// Still throws when the view has no parent relation. Null only means that no parent
			// row matched.
			if(rows.Length > 0) return rows[0];
			return null;
		}

		/// <summary>
		/// Gets a value indicating whether the specified column contains a null value.
		/// </summary>
		/// <param name="column">The C1ViewColumn of interest.</param>
		public bool IsNull(C1ViewColumn column)
		{
			return StringHelper.a(this[column]);
		}

		/// <summary>
		/// Gets a value indicating whether the column as specified by <paramref name="columnIndex"/> contains a null value.
		/// </summary>
		/// <param name="columnIndex">The ordinal position of the <see cref="C1ViewColumn"/> of interest.</param>
		public bool IsNull(int columnIndex)
		{
			return this.IsNull(this.View.Columns[columnIndex]);
		}

		/// <summary>
		/// Gets a value indicating whether the column as specified by the <paramref name="columnName"/> contains a null value.
		/// </summary>
		/// <param name="columnName">The name of the <see cref="C1ViewColumn"/> to check for a null value.</param>
		public bool IsNull(string columnName)
		{
			return this.IsNull(this.View.Columns[columnName]);
		}

		internal CompositeRow CompositeViewRow
		{
			get
			{
				return this.compositeRow;
			}
		}

		internal object[] GetValues(C1ViewColumn[] columns)
		{
			// A null column array yields an empty array rather than throwing.
			if(columns == null) return new object[0];
			object[] values = new object[columns.Length];
			for(int index = 0; index < columns.Length; index++)
			{
				values[index] = this[columns[index]];
			}
			return values;
		}

		internal void CaptureKeyValues()
		{
			this.storedKeyValues = this.KeyValueCurrent;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection((Attribute[])null);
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

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection((EventDescriptor[])null);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return new EventDescriptorCollection((EventDescriptor[])null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// Bound controls see the view's columns as this row's properties, and the attribute
			// filter is ignored.
			return ((ITypedList)this.View).GetItemProperties((PropertyDescriptor[])null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties((Attribute[])null);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		[SpecialName]
		object[] IKeyValueSource.SavedValues
		{
			// SavedValues returns the stored snapshot, and Values the current values.
			get { return this.KeyValueStored; }
		}

		[SpecialName]
		object[] IKeyValueSource.Values
		{
			get { return this.KeyValueCurrent; }
		}

		object IRowAccessor.this[string columnName]
		{
			get
			{
				return this[columnName];
			}
		}

		private void OnColumnChanging(C1ViewColumnChangeEventArgs args)
		{
			this.View.RaiseColumnChanging(args);
		}

		private void OnColumnChanged(C1ViewColumnChangeEventArgs args)
		{
			this.View.RaiseColumnChanged(args);
		}

		private void OnRowChanging(C1ViewRowChangeEventArgs args)
		{
			this.View.RaiseRowChanging(args);
		}

		private void OnRowChanged(C1ViewRowChangeEventArgs args)
		{
			this.View.RaiseRowChanged(args);
		}

		private bool AllowDelete
		{
			get
			{
				return this.View.AllowDelete;
			}
		}

		private object[] KeyValueStored
		{
			get
			{
				return this.storedKeyValues;
			}
		}

		private object[] KeyValueCurrent
		{
			get
			{
				// One value per effective sort column, read through the indexer, so calculated
				// values take part.
				object[] values = new object[View.SortColumnsEffective.Count];
				for(int index = 0; index < View.SortColumnsEffective.Count; index++)
				{
					values[index] = this[View.SortColumnsEffective.ItemAt(index).Column];
				}
				return values;
			}
		}

		private void CheckConstraints()
		{
			if(!this.View.ConstraintExpression.Expression.IsDefined) return;
			RowExpression evaluator = (RowExpression)this.View.ConstraintExpression.Expression.Evaluator;
			// Column constraints are checked against current values before the row expression, so
			// a column violation is reported first.
			foreach(C1ViewColumn column in this.View.Columns)
			{
				this.CheckColumnConstraint(column, this[column]);
			}
			if(!evaluator.IsRowExpressionTrue(this))
			{
				throw new RowConstraintException(this.View.ConstraintExpression.ErrorDescription);
			}
		}

		private void CheckColumnConstraint(C1ViewColumn column, object value)
		{
			if(!column.ConstraintExpression.Expression.IsDefined) return;
			ColumnExpression3 evaluator = (ColumnExpression3)column.ConstraintExpression.Expression.Evaluator;
			// A false expression throws, with the column's ErrorDescription as the message.
			if(!evaluator.IsColumnExpressionTrue(this, column, value))
			{
				throw new ColumnConstraintException(column.ConstraintExpression.ErrorDescription);
			}
		}
	}
}
