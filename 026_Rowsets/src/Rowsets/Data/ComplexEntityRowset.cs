/*
 * Presents rows joined across a chain of simple entity rowsets as one rowset, with storage held in
 * a ComplexDiagramEntityRowset. Relation links form a tree rooted at rootLink. Following
 * FindParentRelation from the root reaches the leaf link, which governs adds and deletes, while
 * other links hang below links through AddChildLink. Each link registers its own unnamed storage
 * columns and listens for row events on its simple entity. Reset gathers key columns along the
 * parent chain, and row lookups, deletes and change notifications pass through the links to the
 * related rowsets.
 */
using C1.Data.Expressions;
using C1.Data.SchemaObjects;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
namespace C1.Data
{
	internal class ComplexEntityRowset : RowsetBase
	{
		private ComplexDiagramEntityRowset diagramEntity;

		/// <summary>
		/// Set by the first CreateRootLink call. OnRowChanged, DeleteAt, FindRowIndex and
		/// GetLinkFor call through it directly.
		/// </summary>
		private ParentRelationLink rootLink;

		/// <summary>
		/// True when a table earlier in the parent chain reappears as the leaf's target.
		/// InitializeRowset sets it, and it then blocks deletes.
		/// </summary>
		private bool hasRepeatedTable;

		internal ParentRelationLink RootSimpleEntity
		{
			get
			{
				return this.rootLink;
			}
		}

		internal override bool AllowAddNew
		{
			get
			{
				// Adding also depends on the leaf link, the last link of the parent chain.
				return base.CanAddNew() && this.GetLeafLink().CanAddNew();
			}
		}

		internal override bool AllowDelete
		{
			get
			{
				return base.CanDelete() && !this.hasRepeatedTable && this.GetLeafLink().CanDelete();
			}
		}

		internal ComplexDiagramEntityRowset ComplexDiagramEntity
		{
			get
			{
				return this.diagramEntity;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override RowsetBase StorageRowset
		{
			get
			{
				return this.diagramEntity;
			}
		}

		internal ComplexEntityRowset(ComplexDiagramEntityRowset diagramEntity, string name, CompositeTable table) : base(name, table)
		{
			this.diagramEntity = diagramEntity;
		}

		internal ParentRelationLink CreateRootLink(SimpleEntityRowset simpleEntity, RelationLink parentLink, TableView view, DataRelation relation, string linkName)
		{
			// The first call creates the root and ignores parentLink; later calls attach a new
			// link under parentLink. Each link registers an unnamed Int column in the diagram
			// storage and becomes a row listener of its simple entity.
			if (this.rootLink == null)
			{
				this.rootLink = new ParentRelationLink(this, simpleEntity, view, this.diagramEntity.RegisterUnnamedColumn(RowsetBase.IntType), relation, linkName);
				((RowsetBase)simpleEntity).AddRowListener(this.rootLink);
				return this.rootLink;
			}
			ParentRelationLink link = new ParentRelationLink(this, simpleEntity, view, this.diagramEntity.RegisterUnnamedColumn(RowsetBase.IntType), relation, linkName);
			parentLink.AddChildLink(link);
			((RowsetBase)simpleEntity).AddRowListener(link);
			return link;
		}

		internal ChildRelationLink CreateChildLink(SimpleEntityRowset simpleEntity, RelationLink parentLink, TableView view, DataRelation relation, string linkName)
		{
			// Child links register two unnamed columns in the diagram storage, one Int and one
			// Long.
			ChildRelationLink link = new ChildRelationLink(this, simpleEntity, view, this.diagramEntity.RegisterUnnamedColumn(RowsetBase.IntType), this.diagramEntity.RegisterUnnamedColumn(RowsetBase.LongType), relation, linkName);
			parentLink.AddChildLink(link);
			((RowsetBase)simpleEntity).AddRowListener(link);
			return link;
		}

		internal RowsetField CreateValueField(TableField field)
		{
			RowsetField rowsetField = new ColumnField(field, this.diagramEntity.RegisterColumn(field.Name, field.Type));
			base.GetFieldList().a(rowsetField);
			return rowsetField;
		}

		internal RelationField CreateRelationField(TableField field, RowsetField sourceField, RowLink link)
		{
			// When the given link is not a RelationLink, the root looks up the link for the rowset
			// that owns the source field.
			RelationLink relationLink = link as RelationLink;
			if (relationLink == null)
			{
				relationLink = this.rootLink.FindLinkFor(sourceField.Rowset());
			}
			// The field reads the source column by its ordinal through the link.
			RelationField relationField = new RelationField(field, relationLink, sourceField.Ordinal());
			base.GetFieldList().a((RowsetField)relationField);
			return relationField;
		}

		internal override void InitializeRowset(C1.Data.InternalImpl.RowsetSession session, DataSet dataSet)
		{
			base.InitializeRowset(session, dataSet);
			ParentRelationLink leaf = this.GetLeafLink();
			// Walks the parent chain but stops before the leaf, comparing each link's target with
			// the leaf's. For example, a chain Orders, Customers, Orders flags a repeated table,
			// which AllowDelete then refuses.
			for (ParentRelationLink link = this.rootLink; link != null && link.FindParentRelation() != null; link = link.FindParentRelation())
			{
				if (link.TargetTable() == leaf.TargetTable())
				{
					this.hasRepeatedTable = true;
				}
			}
		}

		internal override DataItem WrapStorageRow(StorageDataRow row)
		{
			// Returns null; items of this rowset are built by AddItem instead.
			return null;
		}

		internal override void OnRowChanged(int rowNo)
		{
			// The root link syncs the row's parent side first, then the item is flagged
			// NewlyAdded.
			this.rootLink.SyncParentRow(rowNo, (StorageDataRow)null);
			DataItem dataItem = (DataItem)this.Items[rowNo];
			dataItem.NewlyAdded = true;
		}

		internal override void DeleteAt(int rowNo)
		{
			// The child side is synced through the root link before the item is reported as being
			// edited.
			this.rootLink.SyncChildRow(rowNo, (StorageDataRow)null);
			this.OnRowEditing((DataItem)this.GetItems()[rowNo]);
		}

		internal override void DeleteRowAt(RowsetBase rowset, int rowNo, bool cascade, bool raiseEvents)
		{
			// Deletion is passed to the leaf link.
			this.GetLeafLink().ApplyChildRow(rowset, rowNo, cascade, raiseEvents);
		}

		internal override void SetPosition(int position)
		{
			this.diagramEntity.SetPosition(position);
		}

		internal override void SetRowNo(int oldRowNo, int newRowNo)
		{
			base.SetRowNo(oldRowNo, newRowNo);
			// Renumbering is mirrored in the diagram storage so both keep the same row numbers.
			this.diagramEntity.SetRowNo(oldRowNo, newRowNo);
		}

		internal override int IndexOfRowset(RowsetBase rowset, int rowNo)
		{
			if (rowset == this)
			{
				return rowNo;
			}
			// Other rowsets are mapped through the first link whose target matches. A result of -1
			// means the rowset is not part of this entity.
			RelationLink link = this.GetLinkFor(rowset);
			if (link == null)
			{
				return -1;
			}
			return ((RowLink)link).FindRowIndex(rowNo);
		}

		internal override void Reset()
		{
			// Once built, Columns are kept, and later calls do nothing.
			if (this.Columns != null)
			{
				return;
			}
			ArrayList arrayList = new ArrayList();
			// Walks every link from root to leaf. Each target is reset first so its key columns
			// exist, then the relation fields matching them are appended, root first.
			for (ParentRelationLink link = this.rootLink; link != null; link = link.FindParentRelation())
			{
				link.TargetTable().Reset();
				RowsetField[] array = link.TargetTable().GetColumns();
				if (array == null)
				{
					// If any target has no key columns, the method stops with Columns still null,
					// so a later Reset can retry.
					return;
				}
				RelationField[] array2 = this.Fields.a(array, (RowLink)link);
				if (array2 != null)
				{
					for (int i = 0; i < array2.Length; i++)
					{
						if (array2[i] != null)
						{
							arrayList.Add(array2[i]);
						}
					}
				}
			}
			// With no matching fields, Columns stays null and FindRowIndex returns -1.
			if (arrayList.Count == 0)
			{
				return;
			}
			this.Columns = new RowsetField[arrayList.Count];
			for (int j = 0; j < arrayList.Count; j++)
			{
				this.Columns[j] = (RowsetField)arrayList[j];
			}
		}

		/// <summary>
		/// Values hold the root entity's key values first, then the rest of this rowset's key
		/// columns. The root row is found from the leading values, its joined rows are collected,
		/// and the first row whose remaining key columns equal the rest wins. Example: with a
		/// one-column root key, three columns here and values [7, "x", 3], the root row with key 7
		/// is found. Each candidate is then checked on columns 1 and 2 against "x" and 3.
		/// </summary>
		internal override int FindRowIndex(object[] values)
		{
			RowsetField[] array = this.GetColumns();
			if (array == null || array.Length == 0)
			{
				return -1;
			}
			SimpleEntityRowset simpleEntityRowset = (SimpleEntityRowset)this.rootLink.TargetTable();
			RowsetField[] array2 = simpleEntityRowset.GetColumns();
			if (array2 == null || array2.Length == 0)
			{
				return -1;
			}
			object[] array3 = new object[array2.Length];
			for (int i = 0; i < array2.Length; i++)
			{
				// Only the leading values are copied, so values must be at least as long as the
				// root key.
				array3[i] = values[i];
			}
			int num = ((RowsetBase)simpleEntityRowset).FindRowIndex(array3);
			if (num == -1)
			{
				return -1;
			}
			ArrayList arrayList = new ArrayList();
			this.rootLink.CollectRows(arrayList, num);
			if (arrayList.Count == 0)
			{
				return -1;
			}
			for (int j = 0; j < arrayList.Count; j++)
			{
				int num2 = (int)arrayList[j];
				bool flag = true;
				for (int k = array2.Length; flag && k < array.Length; k++)
				{
					if (!array[k].GetCurrentValue(num2).Equals(values[k]))
					{
						flag = false;
					}
				}
				if (flag)
				{
					return num2;
				}
			}
			return -1;
		}

		internal override void VisitChanges(RowAction action)
		{
			RowItemAction itemAction = action as RowItemAction;
			ColumnAction columnAction = action as ColumnAction;
			// Item and column stay null and -1 when the action is not about an item or a column.
			DataItem dataItem = (itemAction == null) ? null : itemAction.Item();
			int num = (columnAction == null) ? -1 : columnAction.ColumnIndex();
			if (num != -1)
			{
				this.Fields.a(num);
			}
			// Stages run in a fixed order: this rowset's first stage, the related rowsets' first
			// stage, this rowset's second, the related rowsets' third, then this rowset's third.
			action.ChainAction(this, dataItem, num, ResizeMode.Option1, true, false);
			this.VisitRelatedRowsets(action, dataItem, ResizeMode.Option1);
			action.ChainAction(this, dataItem, num, ResizeMode.Option2, true, false);
			this.VisitRelatedRowsets(action, dataItem, ResizeMode.Option3);
			action.ChainAction(this, dataItem, num, ResizeMode.Option3, true, false);
		}

		private void VisitRelatedRowsets(RowAction action, DataItem item, ResizeMode stage)
		{
			// With columns, only RelationField columns are passed on. Each goes to its target
			// table at the inner field's ordinal, with the row mapped from the item.
			if (action.ColumnCount() != 0)
			{
				for (int i = 0; i < action.ColumnCount(); i++)
				{
					RelationField relationField = action.GetColumn(i) as RelationField;
					if (relationField != null)
					{
						int num = relationField.InnerField().Ordinal();
						// No item, or no mapped row, gives a null related item.
						int num2 = (item == null) ? -1 : relationField.MapRow(item.RowNo);
						DataItem relatedItem = (num2 == -1) ? null : ((DataItem)relationField.TargetTable().GetItems()[num2]);
						action.ChainAction(relationField.TargetTable(), relatedItem, num, stage, true, false);
					}
				}
				return;
			}
			// Without columns, every RelationLink the action matches receives the whole-row action
			// with column -1.
			foreach (RowLink link in this.Relations)
			{
				if (link is RelationLink && action.MatchesRelation(link))
				{
					int num3 = (item == null) ? -1 : link.FindRowIndex(item.RowNo);
					DataItem relatedItem2 = (num3 == -1) ? null : ((DataItem)link.TargetTable().GetItems()[num3]);
					action.ChainAction(link.TargetTable(), relatedItem2, -1, stage, true, false);
				}
			}
		}

		internal void AddItem(StorageDataRow row)
		{
			// The schema row and the composite row point to each other through InternalRowObj
			// before the item is appended.
			C1DataRow c1DataRow = this.Schema.CreateRow();
			CompositeTableRow item = new CompositeTableRow(this, row, c1DataRow);
			c1DataRow.InternalRowObj = item;
			this.GetItems().Add(item);
		}

		internal void DropItemAt(int index)
		{
			this.GetItems().a(index);
		}

		internal ParentRelationLink GetLeafLink()
		{
			// Follows the parent chain to its last link; returns null when no root exists.
			ParentRelationLink result = null;
			for (ParentRelationLink link = this.rootLink; link != null; link = link.FindParentRelation())
			{
				result = link;
			}
			return result;
		}

		internal RelationLink GetLinkFor(RowsetBase rowset)
		{
			return this.FindLink((RelationLink)this.rootLink, rowset);
		}

		/// <summary>
		/// Searches depth-first in child order, checking a link before its children. When a table
		/// is repeated in the tree, the first match found wins.
		/// </summary>
		internal RelationLink FindLink(RelationLink link, RowsetBase rowset)
		{
			if (link.TargetTable() == rowset)
			{
				return link;
			}
			for (int i = 0; i < link.ChildLinkCount(); i++)
			{
				RelationLink childLink = link.GetChildLink(i);
				RelationLink found = this.FindLink(childLink, rowset);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		protected internal override void OnRowDeleting(DataItem item)
		{
			base.OnRowDeleting(item);
			// Only when the storage rowset has a diagram tracker, each related item of the deleted
			// row is reported as updated in its own rowset.
			if (this.StorageRowset.GetDiagramTracker() != null)
			{
				foreach (RowLink link in this.GetRelations())
				{
					DataItem dataItem = link.GetItemForRow(item);
					if (dataItem != null)
					{
						link.TargetTable().OnRowUpdated(dataItem);
					}
				}
			}
		}
	}
}
