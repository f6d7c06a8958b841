/*
 * A rowset that serves as its own storage, whose rows refer to one SimpleEntityRowset through a
 * ParentKeyLink. Value fields add storage columns, while relation fields read the entity's columns
 * through the link. Reset requires relation fields covering the entity's whole key. Row lookups
 * and deletes are mapped through the link to the entity, and change notifications go to both
 * rowsets in alternating stages.
 */
using C1.Data.Expressions;
using C1.Data.SchemaObjects;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
namespace C1.Data
{
	internal class SimpleDiagramEntityRowset : RowsetBase
	{
		/// <summary>
		/// Created in the constructor with an unnamed Int storage column and registered as a row
		/// listener on the simple entity.
		/// </summary>
		private ParentKeyLink simpleEntityLink;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override RowsetBase StorageRowset
		{
			get
			{
				return this;
			}
		}

		internal ParentKeyLink SimpleEntityRef
		{
			get
			{
				return this.simpleEntityLink;
			}
		}

		internal SimpleDiagramEntityRowset(SimpleEntityRowset simpleEntity, string name, TableView view) : base(name, view)
		{
			this.simpleEntityLink = new ParentKeyLink(this, simpleEntity, view, base.RegisterUnnamedColumn(RowsetBase.IntType));
			((RowsetBase)simpleEntity).AddRowListener(this.simpleEntityLink);
		}

		internal RowsetField CreateValueField(TableViewField field)
		{
			RowsetField rowsetField = new ColumnField(field, base.RegisterColumn(field.Name, field.Type));
			base.GetFieldList().a(rowsetField);
			return rowsetField;
		}

		internal RelationField CreateRelationField(TableViewField field, ColumnField column)
		{
			RelationField relationField = new RelationField(field, this.simpleEntityLink, column.Ordinal());
			base.GetFieldList().a((RowsetField)relationField);
			return relationField;
		}

		internal override void InitializeRowset(C1.Data.InternalImpl.RowsetSession session, DataSet dataSet)
		{
			base.InitializeRowset(session, dataSet);
		}

		internal override DataItem WrapStorageRow(StorageDataRow row)
		{
			// A detached storage row is first added to the storage table, then wrapped and
			// appended.
			if (row.RowState == DataRowState.Detached)
			{
				this.StorageTableRef.Rows.Add(row);
			}
			// The schema row and the wrapper row reference each other through InternalRowObj.
			C1DataRow c1DataRow = this.Schema.CreateRow();
			SimpleTableViewRow simpleTableViewRow = new SimpleTableViewRow(this, row, c1DataRow);
			c1DataRow.InternalRowObj = simpleTableViewRow;
			this.GetItems().Add(simpleTableViewRow);
			return simpleTableViewRow;
		}

		internal override void SetPosition(int position)
		{
			this.GetItems().a(position);
		}

		internal override void DeleteRowAt(RowsetBase rowset, int rowNo, bool cascade, bool raiseEvents)
		{
			// Deletes act on the simple entity's row that this row maps to.
			int rowno = ((RowLink)this.simpleEntityLink).FindRowIndex(rowNo);
			this.simpleEntityLink.TargetTable().DeleteRowAt(rowset, rowno, cascade, raiseEvents);
		}

		internal override int IndexOfRowset(RowsetBase rowset, int rowNo)
		{
			if (rowset == this)
			{
				return rowNo;
			}
			if (rowset == this.simpleEntityLink.TargetTable())
			{
				return ((RowLink)this.simpleEntityLink).FindRowIndex(rowNo);
			}
			return -1;
		}

		/// <summary>
		/// Builds Columns from the relation fields matching the entity's key columns. A missing or
		/// null match throws SchemaException naming this table view, unless the entity has no key
		/// columns at all.
		/// </summary>
		internal override void Reset()
		{
			if (this.Columns != null)
			{
				return;
			}
			// The entity is reset first so its key columns exist.
			this.simpleEntityLink.TargetTable().Reset();
			RowsetField[] array = this.simpleEntityLink.TargetTable().GetColumns();
			if (array == null)
			{
				return;
			}
			RelationField[] array2 = this.Fields.a(array, (RowLink)null);
			if (array2 == null || array2.Length != array.Length)
			{
				if (array.Length != 0)
				{
					throw new SchemaException(ResourceStrings.PrimaryKeyFieldsMissingMessage + this.SchemaObject().Name, this.SchemaObject().Name, typeof(TableView));
				}
				return;
			}
			for (int i = 0; i < array2.Length; i++)
			{
				if (array2[i] == null)
				{
					throw new SchemaException(ResourceStrings.PrimaryKeyFieldsMissingMessage + this.SchemaObject().Name, this.SchemaObject().Name, typeof(TableView));
				}
			}
			this.Columns = array2;
		}

		internal override int FindRowIndex(object[] values)
		{
			// Finds the entity row by key, then returns the first row here linked to it.
			int rowNo = this.simpleEntityLink.TargetTable().FindRowIndex(values);
			return this.simpleEntityLink.FindFirstRow(rowNo);
		}

		internal override void VisitChanges(RowAction action)
		{
			RowItemAction itemAction = action as RowItemAction;
			ColumnAction columnAction = action as ColumnAction;
			DataItem dataItem = (itemAction == null) ? null : itemAction.Item();
			int num = (columnAction == null) ? -1 : columnAction.ColumnIndex();
			RowsetField field = (num == -1) ? null : this.Fields.a(num);
			// The related item is the entity row linked to this row.
			DataItem dataItem2 = (dataItem == null) ? null : this.simpleEntityLink.GetItemAt(dataItem.RowNo);
			int num2 = -1;
			if (field != null)
			{
				RelationField relationField = field as RelationField;
				if (relationField != null)
				{
					num2 = relationField.InnerField().Ordinal();
				}
			}
			action.ChainAction(this, dataItem, num, ResizeMode.Option1, true, false);
			// The entity is notified only for whole-row actions or for columns that are relation
			// fields; plain value columns stay local. Stages alternate: this rowset, entity, this
			// rowset, entity, this rowset.
			if (num2 != -1 || num == -1)
			{
				action.ChainAction(this.simpleEntityLink.TargetTable(), dataItem2, num2, ResizeMode.Option1, true, false);
			}
			action.ChainAction(this, dataItem, num, ResizeMode.Option2, true, false);
			if (num2 != -1 || num == -1)
			{
				action.ChainAction(this.simpleEntityLink.TargetTable(), dataItem2, num2, ResizeMode.Option3, true, false);
			}
			action.ChainAction(this, dataItem, num, ResizeMode.Option3, true, false);
		}
	}
}
