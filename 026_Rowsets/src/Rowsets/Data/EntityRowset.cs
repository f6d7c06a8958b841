/*
 * Defines the links that connect rows of a source rowset to rows of a target rowset. Each link
 * registers itself with the source table's relations, takes its permissions from the target table
 * and an optional TableView, and passes reset, removal and match calls on to the links of the
 * target table. KeyColumnLink stores the target record number in an integer column of the source
 * storage table. RelationLink subclasses form a tree through parentLink and childLinks, so sync
 * calls pass down the chain. ChildRelationLink caches a timestamp and re-resolves its target
 * through a DataRelation only when a timestamp moves.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Links the rows of a source rowset to the rows of a target rowset.
	/// </summary>
	internal abstract class RowLink
	{
		protected RowsetBase sourceTable;
		protected RowsetBase targetTable;
		/// <summary>
		/// May be null; in that case only the target table decides ReadOnly, AddNew and Delete
		/// permissions.
		/// </summary>
		private TableView m_tableView;

		/// <summary>
		/// Returns the target record number for a source record, or -1 when there is none.
		/// </summary>
		internal abstract int FindRowIndex(int recordNo);
		/// <summary>
		/// Appends the source records that point at the given target record.
		/// </summary>
		internal abstract void CollectRows(ArrayList rows, int recordNo);
		internal abstract void InitializeRow(StorageDataRow row);

		/// <summary>
		/// Stays empty unless a subclass calls SetLinkName.
		/// </summary>
		private string m_linkName = "";

		internal RowLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView)
		{
			this.sourceTable = sourceTable;
			this.targetTable = targetTable;

			// Update management:
			sourceTable.GetRelations().Add(this);

			m_tableView = tableView;
		}

		/// <summary>
		/// Returns the first source record that points at the target record, or -1.
		/// </summary>
		internal virtual int FindFirstRow(int recordNo)
		{
			ArrayList rows = new ArrayList();
			CollectRows(rows, recordNo);
			if (rows.Count == 0)
				return -1;

			return (int)rows[0];
		}

		internal virtual void ResetState()
		{
			// The base class only passes the reset on to the links of the target table, so a reset
			// runs down the whole chain.
			foreach (RowLink link in targetTable.GetRelations())
				link.ResetState();
		}

		internal virtual void OnRowRemoved(int recordNo)
		{
			foreach (RowLink link in targetTable.GetRelations())
				link.OnRowRemoved(recordNo);
		}

		/// <summary>
		/// Every link on the target table is called, with no early exit, so each one runs its side
		/// effects; the result is true if any of them matched.
		/// </summary>
		internal virtual bool AnyChildMatches(DataItem dataItem)
		{
			bool any = false;
			foreach (RowLink link in targetTable.GetRelations())
				if (link.AnyChildMatches(dataItem))
					any = true;

			return any;
		}

		internal bool HasAnyMatch()
		{
			// A null item means all rows, as ChildRelationLink.AnyChildMatches reads it.
			return AnyChildMatches(null);
		}

		internal virtual bool MatchesValue(DataItem dataItem, RowLink other, int otherRowNo)
		{
			DataItem targetItem = GetItemForRow(dataItem);
			return targetItem != null && targetItem.HasRelatedRow(other, otherRowNo);
		}

		internal virtual bool AllowsSource(RowAction action)
		{
			// By default a delete on the source is not passed on to the target.
			if (action is DeleteEdit)
				return false;

			return true;
		}

		internal virtual PendingChange RemapChange(PendingChange change)
		{
			// The default remaps any change to an ItemChanged on the source table with no
			// particular item.
			return new PendingChange(sourceTable, null, SortOrder.Option2,
				ListChangedType.ItemChanged, null, null, null, null);
		}

		internal virtual bool IsParentLinked
		{
			get { return false; }
		}

		internal TableView DefinedView
		{
			get { return m_tableView; }
		}

		internal DataItem GetItemAt(int recordNo)
		{
			int targetRecordNo = FindRowIndex(recordNo);
			// Both -1 from FindRowIndex and a number past the end of the target items give null.
			if (targetRecordNo < 0 || targetRecordNo >= targetTable.GetItems().Count)
				return null;

			return (DataItem)targetTable.GetItems()[targetRecordNo];
		}

		internal DataItem GetItemForRow(DataItem dataItem)
		{
			return GetItemAt(dataItem.RowNo);
		}

		internal DataItem GetLinkedItem(DataItem dataItem, RowLink other)
		{
			DataItem targetItem = GetItemForRow(dataItem);
			if (targetItem == null)
				return null;

			// For the same link the target item itself is the answer; otherwise the target item's
			// child rows are searched for the other link.
			if (IsSameLink(other))
				return targetItem;

			return targetItem.FindChildRow(other);
		}

		internal bool IsSameLink(RowLink other)
		{
			// Links are equal when their table names match and they share the same TableView
			// reference, even if they are different objects.
			return sourceTable.GetTableName() == other.sourceTable.GetTableName()
				&& targetTable.GetTableName() == other.targetTable.GetTableName()
				&& m_tableView == other.m_tableView;
		}

		internal RowsetBase SourceTable
		{
			get { return sourceTable; }
		}

		internal RowsetBase TargetTable
		{
			get { return targetTable; }
		}

		internal string LinkName
		{
			get { return m_linkName; }
		}

		internal void SetLinkName(string value)
		{
			m_linkName = value;
		}

		internal bool IsReadOnly
		{
			get
			{
				if (targetTable.IsReadOnly)
					return true;

				if (m_tableView != null && m_tableView.EffectiveReadOnly)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Adding also needs the link not to be read-only, so a read-only view blocks AddNew even
		/// when AllowAddNew is set.
		/// </summary>
		internal bool CanAddNew
		{
			get
			{
				if (!targetTable.CanAddNew)
					return false;

				if (m_tableView != null && !m_tableView.EffectiveAllowAddNew)
					return false;

				return !IsReadOnly;
			}
		}

		internal bool CanDelete
		{
			get
			{
				if (!targetTable.CanDelete)
					return false;

				if (m_tableView != null && !m_tableView.EffectiveAllowDelete)
					return false;

				return !IsReadOnly;
			}
		}
	}

	/// <summary>
	/// Link that keeps the target row number in a key column of the source storage table.
	/// </summary>
	internal class KeyColumnLink : RowLink
	{
		/// <summary>
		/// Source storage column that holds the target record number as a boxed int.
		/// </summary>
		protected int keyIndex;
		/// <summary>
		/// Filled by CaptureKeys in the order of the non-added source storage rows; null outside a
		/// build.
		/// </summary>
		private int[] m_savedKeys;
		private bool m_isBuilding;
		private bool m_buildCancelled;
		/// <summary>
		/// Set by SetEnabled and set back to true by ResetState.
		/// </summary>
		protected bool enabled = true;

		internal KeyColumnLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView, int keyIndex)
			: base(sourceTable, targetTable, tableView)
		{
			this.keyIndex = keyIndex;
		}

		internal override int FindRowIndex(int recordNo)
		{
			return (int)sourceTable.GetStorageRow(recordNo)[keyIndex];
		}

		internal override void CollectRows(ArrayList rows, int recordNo)
		{
			// Builds a DataTable.Select filter such as "[ColName]=5" for record 5, adding brackets
			// unless the column name already starts with '['.
			string filter = sourceTable.GetStorageTable().Columns[keyIndex].ColumnName;
			if (filter[0] != '[')
				filter = "[" + filter + "]";

			filter = filter + "=" + recordNo.ToString(CultureInfo.InvariantCulture);
			DataRow[] found = sourceTable.GetStorageTable().Select(filter);
			if (found == null)
				return;

			for (int i = 0; i < found.Length; i++)
			{
				StorageDataRow row = (StorageDataRow)found[i];
				// Only live rows are returned, by their primary index.
				if (row.IsLive)
					rows.Add(row.GetPrimaryIndex());
			}
		}

		internal override void ResetState()
		{
			enabled = true;
			base.ResetState();
		}

		internal override void InitializeRow(StorageDataRow row)
		{
			// Each new source row gets a fresh target item flagged TempNewlyAdded.
			// ParentRelationLink.SyncChildRow later either commits it or replaces it with an
			// existing row that has the same key.
			DataItem newItem = targetTable.AddNewItem();
			newItem.TempNewlyAdded = true;
			row[keyIndex] = newItem.RowNo;
		}

		internal override bool MatchesValue(DataItem dataItem, RowLink other, int otherRowNo)
		{
			// For the same link, this row's key is pointed straight at otherRowNo and a match is
			// reported; otherRowNo at or past the target item count throws ArgumentException.
			if (IsSameLink(other))
			{
				if (otherRowNo >= targetTable.GetItems().Count)
					throw new ArgumentException();

				dataItem.StorageRow[keyIndex] = otherRowNo;
				return true;
			}

			return base.MatchesValue(dataItem, other, otherRowNo);
		}

		internal void BeginBuild()
		{
			// Runs only for parent-linked links and does not nest. Keys are captured only when the
			// source rowset requires row events.
			if (!IsParentLinked || m_isBuilding)
				return;

			m_isBuilding = true;
			m_buildCancelled = false;
			m_savedKeys = null;
			if (IsSourceBound(this))
				CaptureKeys();
		}

		internal void EndBuild()
		{
			// Does nothing if the build was cancelled or no keys were captured. Each storage row
			// whose key differs is set back to the captured key and accepted, so the restore does
			// not show as a pending change.
			if (!IsParentLinked || m_buildCancelled || m_savedKeys == null)
				return;

			m_isBuilding = false;
			try
			{
				RowsetTable table = SourceTable.GetStorageTable();
				for (int i = 0; i < table.Rows.Count; i++)
				{
					DataRow row = table.Rows[i];
					if (!row[KeyColumn].Equals(m_savedKeys[i]))
					{
						row[KeyColumn] = m_savedKeys[i];
						row.AcceptChanges();
					}
				}
			}
			finally
			{
				m_savedKeys = null;
			}
		}

		internal static bool IsSourceBound(RowLink link)
		{
			return link != null && link.SourceTable != null && link.SourceTable.RequiresRowEvents;
		}

		private void CaptureKeys()
		{
			RowsetTable targetStorage = TargetTable.GetStorageTable();
			int targetCount = targetStorage.Rows.Count;
			// offsets[i] holds minus the number of Added target rows before position i. For
			// example, target rows [Unchanged, Added, Unchanged] give offsets [0, 0, -1], so
			// target index 2 becomes 1 in a count of the non-added rows only.
			int[] offsets = new int[targetCount];
			int offset = 0;
			for (int i = 0; i < targetCount; i++)
			{
				if (targetStorage.Rows[i].RowState != DataRowState.Added)
					offsets[i] = offset;
				else
					offset--;
			}

			RowsetTable sourceStorage = SourceTable.GetStorageTable();
			int sourceCount = sourceStorage.Rows.Count;
			m_savedKeys = new int[sourceCount];
			int keyNo = 0;
			for (int i = 0; i < sourceCount; i++)
			{
				StorageDataRow row = (StorageDataRow)sourceStorage.Rows[i];
				// Added source rows get no saved key and do not advance keyNo.
				if (row.RowState != DataRowState.Added)
				{
					if (row.RowState == DataRowState.Deleted)
					{
						// ADO.NET does not allow reading current values of a Deleted row, so the
						// row is restored to read its key and then deleted again in the finally
						// block.
						row.RejectChanges();
						try
						{
							int targetRecordNo = (int)row[KeyColumn];
							m_savedKeys[keyNo] = targetRecordNo + offsets[targetRecordNo];
						}
						finally
						{
							row.Delete();
						}
					}
					else
					{
						int targetRecordNo = (int)row[KeyColumn];
						// Live rows map the target record number to the target item's storage row
						// index before the offset is applied.
						int storageIndex = ((DataItem)TargetTable.GetItems()[targetRecordNo]).StorageRow.GetTertiaryIndex();
						m_savedKeys[keyNo] = storageIndex + offsets[storageIndex];
					}
					keyNo++;
				}
			}
		}

		internal int KeyColumn
		{
			get { return keyIndex; }
		}

		internal bool IsEnabled
		{
			get { return enabled; }
		}

		internal void SetEnabled(bool value)
		{
			enabled = value;
		}
	}

	internal class NamedLink : LookupRelation
	{
		internal NamedLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView)
			: base(sourceTable, targetTable, tableView)
		{
			// The link name is a resource prefix followed by the source table name.
			SetLinkName(ResourceStrings.ComplexDefRefName + sourceTable.GetTableName());
		}
	}

	internal class ParentKeyLink : KeyColumnLink
	{
		internal ParentKeyLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView, int keyIndex)
			: base(sourceTable, targetTable, tableView, keyIndex)
		{
			SetLinkName(ResourceStrings.SimpleRefName + sourceTable.GetTableName());
		}

		internal override bool IsParentLinked
		{
			get { return true; }
		}

		internal override PendingChange RemapChange(PendingChange entry)
		{
			// An item change or deletion on the target is remapped to the source rowset. If the
			// change came from the source rowset with a related item, that item is used. Otherwise
			// the first source record pointing at the target row is used, or null is returned when
			// no record points at it. All other changes use the base remap.
			if (entry.item != null)
			{
				if (entry.changeType == ListChangedType.ItemChanged ||
					entry.changeType == ListChangedType.ItemDeleted)
				{
					if (entry.relatedRowset == sourceTable &&
						entry.relatedItem != null)
						return new PendingChange(sourceTable,
							entry.relatedItem, SortOrder.Option2,
							entry.changeType, entry.relatedRowset, entry.relatedItem,
							entry.column, entry.relation);

					int recordNo = FindFirstRow(entry.item.RowNo);

					if (recordNo == -1)
						return null;

					return new PendingChange(sourceTable,
						(DataItem)sourceTable.GetItems()[recordNo], SortOrder.Option2,
						entry.changeType, entry.relatedRowset, entry.relatedItem, entry.column,
						entry.relation);
				}
			}

			return base.RemapChange(entry);
		}
	}

	/// <summary>
	/// Key-column link that is also a node in a tree of relation links; sync calls run from each
	/// node into its childLinks in order.
	/// </summary>
	internal abstract class RelationLink : KeyColumnLink
	{
		protected RelationLink parentLink;
		protected DataRelation relation;

		internal abstract long GetRelationKey(int recordNo);
		internal abstract void SyncChildRow(int recordNo, StorageDataRow parentRow);
		internal abstract void SyncParentRow(int recordNo, StorageDataRow parentRow);

		protected ArrayList childLinks = new ArrayList();

		internal RelationLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView, int keyIndex, DataRelation relation)
			: base(sourceTable, targetTable, tableView, keyIndex)
		{
			this.relation = relation;
		}

		internal void AddChildLink(RelationLink child)
		{
			// Sets the child's back reference, so GetNearestParentRelation can walk up from the
			// child.
			child.parentLink = this;
			childLinks.Add(child);
		}

		/// <summary>
		/// Depth-first search for this link or a descendant whose target is the given rowset, or
		/// null.
		/// </summary>
		internal RelationLink FindLinkFor(RowsetBase rowset)
		{
			if (targetTable == rowset)
				return this;

			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink found = ((RelationLink)childLinks[i]).FindLinkFor(rowset);
				if (found != null)
					return found;
			}

			return null;
		}

		internal ParentRelationLink FindParentRelation()
		{
			// Depth-first search that checks each direct child before going into it, returning the
			// first ParentRelationLink found below this link.
			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink child = (RelationLink)childLinks[i];
				if (child is ParentRelationLink)
					return (ParentRelationLink)child;

				ParentRelationLink found = child.FindParentRelation();
				if (found != null)
					return found;
			}

			return null;
		}

		internal ParentRelationLink GetNearestParentRelation()
		{
			if (parentLink == null)
				return null;

			if (parentLink is ParentRelationLink)
				return (ParentRelationLink)parentLink;

			return parentLink.GetNearestParentRelation();
		}

		internal RelationLink ParentLink
		{
			get { return parentLink; }
		}

		internal int ChildLinkCount
		{
			get { return childLinks.Count; }
		}

		internal RelationLink GetChildLink(int index)
		{
			return (RelationLink)childLinks[index];
		}

		internal DataRelation Relation
		{
			get { return relation; }
		}
	}

	internal class ParentRelationLink : RelationLink
	{
		internal ParentRelationLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView,
			int keyIndex, DataRelation relation, string linkName)
			: base(sourceTable, targetTable, tableView, keyIndex, relation)
		{
			SetLinkName(linkName);
		}

		internal override bool IsParentLinked
		{
			get { return true; }
		}

		internal override long GetRelationKey(int recordNo)
		{
			// The relation key of a parent relation is simply the target table's timestamp, which
			// ChildRelationLink compares against its cached value.
			return TargetTable.GetTimestamp();
		}

		internal override void SyncParentRow(int recordNo, StorageDataRow parentRow)
		{
			StorageDataRow sourceRow = sourceTable.GetStorageRow(recordNo);
			SimpleEntityRowset targetRowset = (SimpleEntityRowset)targetTable;
			int targetRecordNo = (int)sourceRow[keyIndex];
			DataItem targetItem = (DataItem)targetRowset.GetItems()[targetRecordNo];
			StorageDataRow targetRow = targetItem.StorageRow;

			if (parentRow != null)
			{
				// When the target storage table is the relation's parent table, the given row
				// plays the child side, so the parent and child column arrays are swapped. For
				// each column pair, a non-empty value on the given row overwrites the target, and
				// otherwise a non-empty target value fills the given row.
				bool isParentTarget = relation.ParentTable == targetTable.GetStorageTable();
				for (int i = 0; i < relation.ParentColumns.Length; i++)
				{
					DataColumn parentColumn = isParentTarget ? relation.ChildColumns[i] : relation.ParentColumns[i];
					DataColumn targetColumn = isParentTarget ? relation.ParentColumns[i] : relation.ChildColumns[i];

					if (!DbValueHelper.IsNullOrEmptyValue(parentRow[parentColumn]))
						targetRow[targetColumn] = parentRow[parentColumn];
					else if (!DbValueHelper.IsNullOrEmptyValue(targetRow[targetColumn]))
						parentRow[parentColumn] = targetRow[targetColumn];
				}
			}

			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink child = (RelationLink)childLinks[i];
				child.SyncParentRow(recordNo, targetRow);
			}
		}

		internal override void SyncChildRow(int recordNo, StorageDataRow parentRow)
		{
			DataItem sourceItem = (DataItem)sourceTable.GetItems()[recordNo];
			StorageDataRow sourceRow = sourceItem.StorageRow;
			SimpleEntityRowset targetRowset = (SimpleEntityRowset)targetTable;
			int targetRecordNo = (int)sourceRow[keyIndex];
			DataItem targetItem = (DataItem)targetRowset.GetItems()[targetRecordNo];
			StorageDataRow targetRow = targetItem.StorageRow;

			// Only target items still flagged by InitializeRow are resolved here; other rows go
			// straight to the child links below.
			if (targetItem.TempNewlyAdded)
			{
				// The parent's key values are copied into the new target row, and the timestamp is
				// raised so dependent ChildRelationLinks recompute.
				if (parentRow != null)
				{
					bool isParentTarget = relation.ParentTable == targetTable.GetStorageTable();
					for (int i = 0; i < relation.ParentColumns.Length; i++)
					{
						if (isParentTarget)
							targetRow[relation.ParentColumns[i]] = parentRow[relation.ChildColumns[i]];
						else
							targetRow[relation.ChildColumns[i]] = parentRow[relation.ParentColumns[i]];
					}

					targetRowset.UpdateTimestamp();
				}

				// Looks for another target record with the same key values; a match whose relation
				// child columns differ from the new row is not treated as the same row.
				int existingRecordNo = -1;
				object[] key = targetRowset.GetRowValues(targetRecordNo);
				if (key != null && key.Length != 0)
					existingRecordNo = ((RowsetBase)targetRowset).FindRowIndex(key);

				DataItem existingItem = null;
				StorageDataRow existingRow = null;
				if (existingRecordNo != -1)
				{
					existingItem = (DataItem)targetRowset.GetItems()[existingRecordNo];
					existingRow = existingItem.StorageRow;

					if (relation != null)
					{
						for (int i = 0; i < relation.ChildColumns.Length; i++)
						{
							DataColumn column = relation.ChildColumns[i];
							if (!existingRow[column].Equals(targetRow[column]))
								existingRecordNo = -1;
						}
					}
				}

				// With no matching record, the new target row is kept as an AddNew, which needs
				// CanAddNew.
				if (existingRecordNo == -1)
				{
					if (!CanAddNew)
						throw new DisabledOperationException(
							targetRowset.GetClientTable(), OperationEnum.AddNew);

					targetRowset.HandleAddNew(targetRecordNo);
				}
				else
				{
					bool mergeDataInTarget = false;

					// When a match exists, non-null proposed values of the new row are copied into
					// the existing row, and a later ItemChanged is raised only if something was
					// copied.
					if (targetRow.HasVersion(DataRowVersion.Proposed))
					{
						existingRow.BeginEdit();
						for (int i = 0; i < targetRowset.GetStorageTable().Columns.Count; i++)
						{
							if (!targetRow.IsNull(targetRowset.GetStorageTable().Columns[i],
								DataRowVersion.Proposed))
							{
								existingRow[i] = targetRow[i];
								mergeDataInTarget = true;
							}
						}
						existingRow.EndEdit();
					}

					try
					{
						object[] originalValues = sourceRow.ItemArray;

						// The source row is pointed at the existing record. When no parent
						// relation sits below this link, ending the source edit checks the row; a
						// failure restores the original values and is reported as a duplicate
						// primary key, and the edit is reopened afterwards.
						sourceRow[keyIndex] = existingRecordNo;
						bool editEnded = false;
						bool failed = false;
						if (FindParentRelation() == null)
						{
							try
							{
								if (sourceRow.HasVersion(DataRowVersion.Proposed))
								{
									editEnded = true;
									sourceItem.StorageRow.EndEdit();
								}
							}
							catch (Exception e)
							{
								failed = true;
								throw e;
							}
							finally
							{
								if (editEnded)
									sourceItem.StorageRow.BeginEdit();

								if (failed)
								{
									for (int i = 0; i < originalValues.Length; i++)
										sourceRow[i] = originalValues[i];
								}
							}
						}
					}
					catch (Exception e)
					{
						if (FindParentRelation() == null)
							throw new InvalidDataOperationException(ResourceStrings.DuplicatePrimaryKeyMessage,
								sourceTable.GetClientTable(), (DataField)null, sourceItem.UserRowObj);

						throw e;
					}

					// The temporary target item is dropped because the source now points at the
					// existing row, and the items after it are renumbered.
					targetRowset.DeleteItemAt(targetRecordNo);
					for (int i = targetRecordNo; i < targetRowset.GetItems().Count; i++)
						targetRowset.SetRowNo(i, i - 1);

					// Parent relation links below this one that share this target table store
					// record numbers shifted by the removal, so their keys drop by one.
					for (ParentRelationLink link = FindParentRelation(); link != null;
						link = link.FindParentRelation())
						if (link.targetTable == targetTable)
							sourceRow[link.KeyColumn] = (int)sourceRow[link.KeyColumn] - 1;

					if (mergeDataInTarget)
						targetRowset.RaiseListChanged(
							ListChangedType.ItemChanged,
							existingRecordNo, SortOrder.Option2,
							sourceTable, (DataItem)sourceTable.GetItems()[recordNo],
							null, this);
				}

				// The target item stops being temporary whether it was kept or merged.
				targetItem.CommitNewlyAdded();
			}

			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink child = (RelationLink)childLinks[i];
				child.SyncChildRow(recordNo, targetRow);
			}
		}

		internal override bool AllowsSource(RowAction action)
		{
			// Deletes pass through only when no parent relation link sits below this one.
			if (action is DeleteEdit)
				return FindParentRelation() == null;

			return base.AllowsSource(action);
		}

		internal override PendingChange RemapChange(PendingChange entry)
		{
			// Item changes and deletions are remapped onto the diagram rowset of the source, which
			// must be a ComplexEntityRowset. A change from that diagram rowset that concerns this
			// link, directly or through a nested relation field on the same target table, keeps
			// its related item; otherwise the first source record pointing at the target row is
			// used.
			if (entry.item == null ||
				(entry.changeType != ListChangedType.ItemChanged &&
				entry.changeType != ListChangedType.ItemDeleted ||
				FindParentRelation() != null))
				return base.RemapChange(entry);

			ComplexEntityRowset complexRowset = (ComplexEntityRowset)sourceTable;
			ComplexDiagramEntityRowset diagramRowset = complexRowset.ComplexDiagramEntity;
			RelationField column = entry.column == null ? null : entry.column as RelationField;
			RelationField innerColumn = column == null ? null : column.InnerField as RelationField;

			if (diagramRowset == entry.relatedRowset && entry.relatedItem != null)
			{
				if (entry.relation == this ||
					innerColumn != null && innerColumn.TargetTable == targetTable)
					return new PendingChange(diagramRowset, entry.relatedItem,
						SortOrder.Option2, entry.changeType,
						entry.relatedRowset, entry.relatedItem, entry.column,
						entry.relation);
			}

			int recordNo = FindFirstRow(entry.item.RowNo);

			if (recordNo == -1)
				return null;

			return new PendingChange(diagramRowset,
				(DataItem)diagramRowset.GetItems()[recordNo],
				SortOrder.Option2, entry.changeType,
				entry.relatedRowset, entry.relatedItem, entry.column,
				entry.relation);
		}

		internal void ApplyChildRow(RowsetBase rowset, int recordNo,
			bool insert, bool withEvents)
		{
			SimpleEntityRowset targetRowset = (SimpleEntityRowset)targetTable;
			StorageDataRow sourceRow = sourceTable.GetStorageRow(recordNo);
			// The source row's key gives the target record that is handed to DeleteRowAt.
			int targetRecordNo = (int)sourceRow[keyIndex];
			targetRowset.DeleteRowAt(rowset, targetRecordNo, insert, withEvents);
		}
	}

	internal class ChildRelationLink : RelationLink
	{
		/// <summary>
		/// Source storage column that caches the timestamp the key was resolved at; -2 marks a row
		/// that has not been resolved.
		/// </summary>
		private int m_valueColumn;

		internal ChildRelationLink(RowsetBase sourceTable, RowsetBase targetTable, TableView tableView,
			int keyIndex, int valueColumn, DataRelation relation, string linkName)
			: base(sourceTable, targetTable, tableView, keyIndex, relation)
		{
			m_valueColumn = valueColumn;
			SetLinkName(linkName);
		}

		internal override void OnRowRemoved(int recordNo)
		{
			// A record number of -1 refreshes the key of every source row.
			if (recordNo == -1)
			{
				for (int i = 0; i < sourceTable.GetItems().Count; i++)
					GetRelationKey(i);
				return;
			}

			GetRelationKey(recordNo);
		}

		internal override int FindRowIndex(int recordNo)
		{
			// The key is brought up to date before it is read.
			GetRelationKey(recordNo);
			return base.FindRowIndex(recordNo);
		}

		internal override long GetRelationKey(int recordNo)
		{
			// The effective timestamp is the larger of the target's and the parent link's. For
			// example, with target 7, parent 9 and cached 9, the cached key is kept; any other
			// cached value, or -2, makes the link re-resolve the target as the first live row from
			// GetParentRows(relation), or -1 if there is none.
			long timestamp = TargetTable.GetTimestamp();
			long parentTimestamp = parentLink.GetRelationKey(recordNo);
			if (parentTimestamp > timestamp)
				timestamp = parentTimestamp;

			long storedTimestamp = sourceTable.GetLongValue(recordNo, m_valueColumn);
			if (storedTimestamp != -2L && storedTimestamp == timestamp)
				return timestamp;

			int oldTargetRecordNo = (int)sourceTable.GetStorageRow(recordNo)[keyIndex];
			int newTargetRecordNo = -1;
			int parentRecordNo = parentLink.FindRowIndex(recordNo);
			if (parentRecordNo != -1)
			{
				DataItem parentItem = (DataItem)parentLink.TargetTable.GetItems()[parentRecordNo];
				StorageDataRow parentRow = parentItem.StorageRow;
				DataRow[] relatedRows = parentRow.GetParentRows(relation);
				StorageDataRow relatedRow = null;
				for (int i = 0; i < relatedRows.Length; i++)
				{
					relatedRow = (StorageDataRow)relatedRows[i];
					if (relatedRow.IsLive)
						break;

					relatedRow = null;
				}

				if (relatedRow != null)
					newTargetRecordNo = relatedRow.GetPrimaryIndex();
			}

			StorageDataRow sourceRow = sourceTable.GetStorageRow(recordNo);
			sourceRow[keyIndex] = newTargetRecordNo;
			sourceRow[m_valueColumn] = timestamp;
			// If the source row is being edited and its target changed, the old target's edit is
			// ended and the new target's edit is begun, each only when the index is within the
			// target storage.
			if (newTargetRecordNo != oldTargetRecordNo && sourceRow.HasVersion(DataRowVersion.Proposed))
			{
				if (oldTargetRecordNo >= 0 && oldTargetRecordNo < targetTable.GetStorageTable().Rows.Count)
				{
					DataItem oldItem = (DataItem)targetTable.GetItems()[oldTargetRecordNo];
					oldItem.StorageRow.EndEdit();
				}

				if (newTargetRecordNo >= 0 && newTargetRecordNo < targetTable.GetStorageTable().Rows.Count)
				{
					DataItem newItem = (DataItem)targetTable.GetItems()[newTargetRecordNo];
					newItem.StorageRow.BeginEdit();
				}
			}

			return timestamp;
		}

		internal override bool AnyChildMatches(DataItem dataItem)
		{
			// Invalidates one item, or all items when dataItem is null, by resetting key to -1 and
			// timestamp to -2. It returns true for a single item, or whether the source has any
			// items.
			if (dataItem != null)
			{
				dataItem.StorageRow[keyIndex] = -1;
				dataItem.StorageRow[m_valueColumn] = -2L;
				return true;
			}

			foreach (DataItem item in sourceTable.GetItems())
			{
				item.StorageRow[keyIndex] = -1;
				item.StorageRow[m_valueColumn] = -2L;
			}

			return sourceTable.GetItems().Count != 0;
		}

		internal override void InitializeRow(StorageDataRow row)
		{
			// A new row starts unresolved, so the first GetRelationKey call resolves it.
			row[keyIndex] = -1;
			row[m_valueColumn] = -2L;
		}

		internal override void SyncParentRow(int recordNo, StorageDataRow parentRow)
		{
			// This link syncs nothing itself; it hands its target row to its children and skips
			// them when there is no target.
			DataItem targetItem = GetItemAt(recordNo);
			if (targetItem == null)
				return;

			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink child = (RelationLink)childLinks[i];
				child.SyncParentRow(recordNo, targetItem.StorageRow);
			}
		}

		internal override void SyncChildRow(int recordNo, StorageDataRow parentRow)
		{
			DataItem targetItem = GetItemAt(recordNo);
			// Children still run when there is no target row, and they receive null as the parent
			// row.
			for (int i = 0; i < childLinks.Count; i++)
			{
				RelationLink child = (RelationLink)childLinks[i];
				child.SyncChildRow(recordNo, targetItem == null ? null : targetItem.StorageRow);
			}
		}

		internal override bool AllowsSource(RowAction action)
		{
			// Fetches and AddNew on the source are not passed on through a child relation.
			if (action is RowFetchOperation || action is AddNewEdit)
				return false;

			return base.AllowsSource(action);
		}

		internal override bool MatchesValue(DataItem dataItem, RowLink other, int otherRowNo)
		{
			// A child relation link never reports a value match.
			return false;
		}

		internal int ValueColumn
		{
			get { return m_valueColumn; }
		}
	}
}
