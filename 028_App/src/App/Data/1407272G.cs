/*
 * Keeps per-row change state keyed by primary-key values, and provides two rowset kinds whose data
 * lives in linked entity rowsets. ChangeTracker records added, deleted and modified keys in sorted
 * lists. It follows key renames through a map so that accept and reject can roll keys back, and it
 * flags accepted entries instead of dropping them. SimpleDiagramEntityRowset mirrors one
 * SimpleEntityRowset through an IndexedChangeBinding and forwards copying, lookup and key
 * resolution to it. ComplexEntityRowset joins a chain of entity rowsets through relation bindings
 * and keeps its storage in a ComplexDiagramEntityRowset. Both fan change actions out to bound
 * rowsets in Pre, Main and Post steps.
 */
namespace C1.Data {
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Data;

  /// <summary>
  /// The three lists stay sorted because every insert goes through InsertKey at the BinarySearch
  /// position, so all lookups here can use BinarySearch. Entries are only marked Accepted by
  /// accept, and GetRowState ignores that flag.
  /// </summary>
  class ChangeTracker {
    private RowsetBase rowset;
    private ArrayList added = new ArrayList();
    private ArrayList deleted = new ArrayList();
    private ArrayList modified = new ArrayList();
    /// <summary>
    /// Maps a renamed row's current key to a two-slot array. Slot 0 holds the key as of the last
    /// accept, or null until then. Slot 1 holds the key the row had before its first rename.
    /// </summary>
    private SortedList keyMap = new SortedList();
    /// <summary>
    /// Runs the other way from keyMap: each row's pre-rename key points to its current key.
    /// GetOriginalValues reads it, and MapKey, RestoreKey and RestoreAllKeys keep it in step with
    /// keyMap.
    /// </summary>
    private SortedList originalKeys = new SortedList();

    public ChangeTracker(RowsetBase rowset) {
      this.rowset = rowset;
    }

    internal RowsetBase GetRowset() {
      return this.rowset;
    }

    /// <summary>
    /// When the rowset has no key columns, the Track, Untrack, Remove, Accept and Reject methods do
    /// nothing.
    /// </summary>
    private bool HasKey() {
      EntityItem[] columns = this.GetRowset().GetColumns();
      return columns != null && columns.Length > 0;
    }

    /// <summary>
    /// InsertKey ignores empty keys and keys already in the list, so tracking the same row twice
    /// leaves one entry.
    /// </summary>
    public void TrackAdded(DataItem item) {
      if (this.HasKey() && item != null)
        this.InsertKey(this.CreateKey(item), this.added);
    }

    public void TrackDeleted(DataItem item) {
      if (!this.HasKey() || item == null || item.PKBeforeDelete == null)
        return;
      // The key comes from the values captured before deletion, because the item's current values
      // no longer describe it. If the row was also added, the added entry receives the pre-delete
      // row values, and the row stays in both lists.
      KeyValue key = new KeyValue(item.PKBeforeDelete, this.GetRowset());
      KeyValue addedKey = this.FindKey(key, this.added);
      if (addedKey != (KeyValue) null)
        addedKey.RowValues = item.ValuesBeforeDelete;
      this.InsertKey(key, this.deleted);
    }

    public void TrackModified(DataItem item) {
      if (!this.HasKey() || item == null)
        return;
      KeyValue key = this.CreateKey(item);
      // An added or deleted row that is edited keeps its stronger state, so it is not recorded as
      // modified as well.
      if (this.added.BinarySearch((object) key) < 0 && this.deleted.BinarySearch((object) key) < 0)
        this.InsertKey(key, this.modified);
    }

    public void UntrackRow(DataItem item) {
      if (!this.HasKey() || item == null)
        return;
      KeyValue key = this.CreateKey(item);
      // Accepts only this row's pending state. If the row has a rename entry, its current key then
      // becomes the accepted key that a later RestoreKey falls back to.
      this.AcceptKey(key);
      int index = this.keyMap.IndexOfKey((object) key);
      if (index < 0)
        return;
      this.SnapshotKeyAt(index);
    }

    public void RemoveRow(DataItem item) {
      if (!this.HasKey() || item == null)
        return;
      KeyValue key = this.CreateKey(item);
      // Unaccepted states are dropped first. RestoreKey then moves the key back to the last
      // accepted or the original one, rewriting list entries.
      this.RejectKey(key);
      this.RestoreKey(key);
    }

    public void AcceptChanges() {
      if (!this.HasKey())
        return;
      // Deleted must go before added. If added entries were accepted first, AcceptKey would find
      // an accepted added twin and keep the deleted entry. This order lets a row added and deleted
      // in the same round cancel out of both lists.
      this.ProcessList(this.deleted, true);
      this.ProcessList(this.added, true);
      this.ProcessList(this.modified, true);
      // Every renamed key's current value becomes its accepted value, so a later reject returns
      // here and not to the original key.
      this.SnapshotKeys();
    }

    public void RejectChanges() {
      if (!this.HasKey())
        return;
      this.ProcessList(this.deleted, false);
      this.ProcessList(this.added, false);
      this.ProcessList(this.modified, false);
      // After unaccepted entries are removed, renamed keys go back to their accepted value, or to
      // their original one if none was accepted.
      this.RestoreAllKeys();
    }

    public void UpdateKey(object[] oldValues, object[] newValues) {
      if (oldValues == null || newValues == null || oldValues.Length == 0 || newValues.Length == 0)
        return;
      KeyValue oldKey = new KeyValue(oldValues, this.GetRowset());
      KeyValue newKey = new KeyValue(newValues, this.GetRowset());
      // Equal keys mean nothing was renamed, so neither the lists nor the map change.
      if (oldKey.CompareTo(newKey) == 0)
        return;
      // List entries are rewritten before the map is updated. Example: row 5 renamed to 7 gives
      // list entry 7, keyMap 7 → [null, 5] and originalKeys 5 → 7. A further rename to 9 re-keys
      // the map entry under 9 and sets originalKeys[5] to 9.
      this.ReplaceKeyInAll(oldKey, newKey);
      this.MapKey(oldKey, newKey);
    }

    public DataRowStateEnum GetRowState(KeyValue key) {
      DataRowStateEnum state = DataRowStateEnum.Unchanged;
      // Precedence is Deleted, then Added, then Modified, so a key found in both the deleted and
      // added lists reads Deleted. A null or empty key reads Unchanged.
      if (key != (KeyValue) null && key.Values.Length > 0)
        state = this.deleted.BinarySearch((object) key) < 0 ? (this.added.BinarySearch((object) key) < 0 ? (this.modified.BinarySearch((object) key) < 0 ? DataRowStateEnum.Unchanged : DataRowStateEnum.Modified) : DataRowStateEnum.Added) : DataRowStateEnum.Deleted;
      return state;
    }

    public DataRowStateEnum GetRowStateByValues(object[] values) {
      if (values != null && values.Length > 0)
        return this.GetRowState(new KeyValue(values, this.GetRowset()));
      return DataRowStateEnum.Unchanged;
    }

    public ArrayList GetAddedRows() {
      ArrayList result = new ArrayList();
      // Keys that are also in the deleted list read Deleted and are left out, so only rows still
      // standing as added are returned.
      foreach (KeyValue key in this.added) {
        if (this.GetRowState(key) == DataRowStateEnum.Added)
          result.Add((object) key);
      }
      return result;
    }

    public object[] GetOriginalValues(object[] values) {
      // Looks the given values up as a pre-rename key. On a match it returns a copy of the key
      // that row now has; otherwise it returns a copy of the input. Either way the caller gets its
      // own array.
      object original = this.originalKeys[(object) new KeyValue(values, this.GetRowset())];
      if (original == null)
        return (object[]) values.Clone();
      return (object[]) ((KeyValue) original).Values.Clone();
    }

    public void ClearAll() {
      this.added.Clear();
      this.deleted.Clear();
      this.modified.Clear();
      this.keyMap.Clear();
      this.originalKeys.Clear();
    }

    private KeyValue CreateKey(DataItem item) {
      return new KeyValue(item, this.GetRowset().GetColumns());
    }

    private bool InsertKey(KeyValue key, ArrayList list) {
      // An empty key is never stored, so GetRowState cannot match on it.
      if (key.Count == 0)
        return false;
      int index = list.BinarySearch((object) key);
      bool inserted = index < 0;
      if (inserted)
        list.Insert(~ index, (object) key);
      return inserted;
    }

    private bool RemoveKey(KeyValue key, ArrayList list) {
      int index = list.BinarySearch((object) key);
      bool removed = index >= 0;
      if (removed)
        list.RemoveAt(index);
      return removed;
    }

    private bool ReplaceKey(KeyValue oldKey, KeyValue newKey, ArrayList list) {
      int index = list.BinarySearch((object) oldKey);
      bool found = index >= 0;
      if (found) {
        KeyValue existing = (KeyValue) list[index];
        // The stored entry's values are replaced in place, which can move its sort position, so
        // the list is sorted again to keep BinarySearch valid.
        existing.Values = newKey.Values;
        list.Sort();
      }
      return found;
    }

    private KeyValue FindKey(KeyValue key, ArrayList list) {
      KeyValue result = (KeyValue) null;
      int index = list.BinarySearch((object) key);
      if (index >= 0)
        result = (KeyValue) list[index];
      return result;
    }

    private void ReplaceKeyInAll(KeyValue oldKey, KeyValue newKey) {
      this.ReplaceKey(oldKey, newKey, this.added);
      this.ReplaceKey(oldKey, newKey, this.modified);
      this.ReplaceKey(oldKey, newKey, this.deleted);
    }

    private void AcceptKey(KeyValue key) {
      // A deleted entry has three outcomes. Already accepted: nothing changes. Paired with an
      // unaccepted added entry: both are removed, as the row never existed. Paired with an
      // accepted added entry: only the added entry goes and the deletion is accepted. Without a
      // pair: the deletion is accepted and any modified entry is dropped.
      int deletedIndex = this.deleted.BinarySearch((object) key);
      if (deletedIndex >= 0) {
        KeyValue deletedKey = (KeyValue) this.deleted[deletedIndex];
        if (deletedKey.Accepted)
          return;
        int addedIndex = this.added.BinarySearch((object) deletedKey);
        if (addedIndex >= 0) {
          bool addedAccepted = ((KeyValue) this.added[addedIndex]).Accepted;
          this.added.RemoveAt(addedIndex);
          if (addedAccepted)
            deletedKey.Accepted = true;
          else
            this.deleted.RemoveAt(deletedIndex);
        } else {
          deletedKey.Accepted = true;
          this.RemoveKey(deletedKey, this.modified);
        }
      } else {
        // When there is no deletion, the added entry is marked accepted if present; otherwise the
        // modified entry is. The modified list is not checked when an added entry exists.
        KeyValue found = this.FindKey(key, this.added);
        if (found != (KeyValue) null) {
          found.Accepted = true;
        } else {
          found = this.FindKey(key, this.modified);
          if (found == (KeyValue) null)
            return;
          found.Accepted = true;
        }
      }
    }

    /// <summary>
    /// Only unaccepted entries are removed, so states kept by an earlier accept survive a reject.
    /// </summary>
    private void RejectKey(KeyValue key) {
      int index = this.deleted.BinarySearch((object) key);
      if (index >= 0 && !((KeyValue) this.deleted[index]).Accepted)
        this.deleted.RemoveAt(index);
      index = this.added.BinarySearch((object) key);
      if (index >= 0 && !((KeyValue) this.added[index]).Accepted)
        this.added.RemoveAt(index);
      index = this.modified.BinarySearch((object) key);
      if (index < 0 || ((KeyValue) this.modified[index]).Accepted)
        return;
      this.modified.RemoveAt(index);
    }

    private void ProcessList(ArrayList list, bool accept) {
      // AcceptKey and RejectKey remove items from the same lists. Enumerating a copy avoids the
      // ArrayList enumerator failing after those changes.
      list = new ArrayList((ICollection) list);
      foreach (KeyValue key in list) {
        if (!key.Accepted) {
          if (accept)
            this.AcceptKey(key);
          else
            this.RejectKey(key);
        }
      }
    }

    private void MapKey(KeyValue oldKey, KeyValue newKey) {
      int index = this.keyMap.IndexOfKey((object) oldKey);
      // A first rename creates an entry with no accepted key. When the new key is already mapped
      // and the old one is not, nothing is recorded.
      if (index < 0) {
        if (this.keyMap.IndexOfKey((object) newKey) >= 0)
          return;
        // Each map stores its own KeyValue objects, separate from the list entries that ReplaceKey
        // edits in place.
        object[] entry = new object[2];
        entry[1] = (object) new KeyValue(oldKey.Values, this.GetRowset());
        this.keyMap.Add((object) new KeyValue(newKey.Values, this.GetRowset()), (object) entry);
        this.originalKeys.Add((object) new KeyValue(oldKey.Values, this.GetRowset()), (object) new KeyValue(newKey.Values, this.GetRowset()));
      } else {
        // A repeated rename keeps the same two-slot array under the new key. Slot 1 still names
        // the original key, so originalKeys is updated through it.
        object[] existing = (object[]) this.keyMap.GetByIndex(index);
        this.keyMap.RemoveAt(index);
        this.keyMap.Add((object) new KeyValue(newKey.Values, this.GetRowset()), (object) existing);
        KeyValue original = (KeyValue) existing[1];
        this.originalKeys[(object) original] = (object) new KeyValue(newKey.Values, this.GetRowset());
      }
    }

    private void SnapshotKeyAt(int index) {
      KeyValue key = (KeyValue) this.keyMap.GetKey(index);
      object[] entry = (object[]) this.keyMap.GetByIndex(index);
      // A fresh KeyValue is stored so slot 0 keeps this key after the map key moves on.
      entry[0] = (object) new KeyValue(key.Values, this.GetRowset());
    }

    private void SnapshotKeys() {
      for (int i = 0; i < this.keyMap.Count; ++i)
        this.SnapshotKeyAt(i);
    }

    /// <summary>
    /// Only renamed rows have a map entry, so unrenamed keys return here unchanged.
    /// </summary>
    private void RestoreKey(KeyValue key) {
      int index = this.keyMap.IndexOfKey((object) key);
      if (index < 0)
        return;
      object[] entry = (object[]) this.keyMap.GetByIndex(index);
      KeyValue accepted = entry[0] as KeyValue;
      KeyValue original = (KeyValue) entry[1];
      // Example: if there is no accepted key and the entry is [null, 5] under 9, the mapping is
      // removed and list entries 9 become 5. With [7, 5] under 9, the entry moves to key 7,
      // originalKeys[5] becomes 7 and list entries 9 become 7.
      if (accepted == (KeyValue) null) {
        this.keyMap.RemoveAt(index);
        this.originalKeys.Remove((object) original);
      } else {
        this.keyMap.RemoveAt(index);
        this.keyMap.Add((object) new KeyValue(accepted.Values, this.GetRowset()), (object) entry);
        this.originalKeys[(object) original] = (object) new KeyValue(accepted.Values, this.GetRowset());
      }
      KeyValue target = accepted == (KeyValue) null ? original : accepted;
      if (key.CompareTo(target) == 0)
        return;
      this.ReplaceKeyInAll(key, target);
    }

    private void RestoreAllKeys() {
      if (this.keyMap.Count == 0)
        return;
      // A new map is built and swapped in, because keys are rewritten while keyMap is being walked
      // by index. Entries with no accepted key are left out, and their originalKeys entry is
      // removed.
      SortedList newMap = new SortedList(this.keyMap.Capacity);
      for (int i = 0; i < this.keyMap.Count; ++i) {
        KeyValue current = (KeyValue) this.keyMap.GetKey(i);
        object[] entry = (object[]) this.keyMap.GetByIndex(i);
        KeyValue accepted = entry[0] as KeyValue;
        KeyValue original = (KeyValue) entry[1];
        if (accepted != (KeyValue) null) {
          newMap.Add((object) new KeyValue(accepted.Values, this.GetRowset()), (object) entry);
          this.originalKeys[(object) original] = (object) new KeyValue(accepted.Values, this.GetRowset());
        } else
          this.originalKeys.Remove((object) original);
        KeyValue target = accepted == (KeyValue) null ? original : accepted;
        if (current.CompareTo(target) != 0)
          this.ReplaceKeyInAll(current, target);
      }
      this.keyMap = newMap;
    }
  }

  /// <summary>
  /// Shows the rows of one SimpleEntityRowset through an IndexedChangeBinding. Row lookups, copies
  /// and key columns resolve through that binding's target, and this rowset is its own storage.
  /// </summary>
  class SimpleDiagramEntityRowset : RowsetBase {
    private IndexedChangeBinding changeBinding;

    internal SimpleDiagramEntityRowset(SimpleEntityRowset entity, string name, C1.Data.SchemaObjects.TableView tableView)
      : base(name, (C1.Data.SchemaObjects.BaseTable) tableView) {
      // An extra integer column is added to this rowset and handed to the binding. Registering the
      // binding on the entity lets it reach the entity's rows.
      this.changeBinding = new IndexedChangeBinding((RowsetBase) this, entity, tableView, this.AddColumn(RowsetBase.IntType));
      ((RowsetBase) entity).RegisterLink((RowBinding) this.changeBinding);
    }

    internal EntityItem AddField(C1.Data.SchemaObjects.TableViewField field) {
      EntityItem item = (EntityItem) new StoredColumnField((C1.Data.SchemaObjects.Field) field, this.AddColumn(field.Name, field.Type));
      this.GetColumnList().AddItem(item);
      return item;
    }

    internal RelatedField AddEntityColumn(C1.Data.SchemaObjects.TableViewField field, StoredColumnField column) {
      RelatedField related = new RelatedField(field, (RowBinding) this.changeBinding, column.GetIndex());
      this.GetColumnList().AddItem((EntityItem) related);
      return related;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override RowsetBase StorageRowset {
      get {
        return (RowsetBase) this;
      }
    }

    internal override void Initialize(C1.Data.InternalImpl.RowsetSession session, DataSet dataSet) {
      base.Initialize(session, dataSet);
    }

    internal override DataItem CreateItem(TableRow row) {
      // A detached row is added to Storage2 first. The new C1DataRow and the item then point at
      // each other through InternalRowObj.
      if (row.RowState == DataRowState.Detached)
        this.Storage2.Rows.Add((DataRow) row);
      C1DataRow dataRow = this.Table.CreateRow();
      SimpleTableViewRow item = new SimpleTableViewRow((RowsetBase) this, row, dataRow);
      dataRow.InternalRowObj = item;
      this.GetItems().Add((DataItem) item);
      return (DataItem) item;
    }

    internal override void OnRowAdded(int index) {
      this.GetItems().DeleteItemAt(index);
    }

    internal override void CopyRow(RowsetBase source, int rowNo, bool recursive, bool notify) {
      // The row number is translated through the binding, because the copy is done by the target
      // rowset.
      int targetRowNo = ((RowBinding) this.changeBinding).GetRowIndex(rowNo);
      this.changeBinding.Target().CopyRow(source, targetRowNo, recursive, notify);
    }

    internal override int FindRow(RowsetBase rowset, int rowNo) {
      if (rowset == this)
        return rowNo;
      if (rowset == this.changeBinding.Target())
        return ((RowBinding) this.changeBinding).GetRowIndex(rowNo);
      // Returns -1 for any rowset other than this one or the binding's target.
      return -1;
    }

    internal override void Reset() {
      // Once Columns is set this returns at once, so the key columns are resolved only once.
      if (this.Columns != null)
        return;
      // The target is reset first so its key columns exist before they are matched to fields here.
      this.changeBinding.Target().Reset();
      EntityItem[] keyColumns = this.changeBinding.Target().GetColumns();
      if (keyColumns == null)
        return;
      RelatedField[] fields = this.ColumnList.FindLinks(keyColumns, (RowBinding) null);
      // Every target key column must have a linked field here. Otherwise a SchemaException names
      // the table, unless the target has zero key columns, in which case no key is set.
      if (fields == null || fields.Length != keyColumns.Length) {
        if (keyColumns.Length != 0)
          throw new SchemaException(Messages.PrimaryKeyFieldsMissingError + this.GetTable().Name, this.GetTable().Name, typeof (C1.Data.SchemaObjects.TableView));
        return;
      } else {
        for (int i = 0; i < fields.Length; ++i) {
          if (fields[i] == null)
            throw new SchemaException(Messages.PrimaryKeyFieldsMissingError + this.GetTable().Name, this.GetTable().Name, typeof (C1.Data.SchemaObjects.TableView));
        }
        this.Columns = fields;
      }
    }

    internal override int IndexOfValues(object[] values) {
      // Key values are resolved on the target first, then mapped to the first row here that is
      // bound to that target row.
      int targetRowNo = this.changeBinding.Target().IndexOfValues(values);
      return this.changeBinding.FindFirstRow(targetRowNo);
    }

    internal override void AttachReferences(DataAction action) {
      DataItemAction itemAction = action as DataItemAction;
      IndexedItemAction indexedAction = action as IndexedItemAction;
      DataItem item = itemAction == null ? (DataItem) null : itemAction.Item;
      int index = indexedAction == null ? -1 : indexedAction.Index;
      // For a column action, targetIndex becomes the target field's index only when the column is
      // a RelatedField.
      EntityItem column = index == -1 ? (EntityItem) null : this.ColumnList.GetItem(index);
      DataItem targetItem = item == null ? (DataItem) null : this.changeBinding.GetRowAt(item.RowNo);
      int targetIndex = -1;
      if (column != null) {
        RelatedField related = column as RelatedField;
        if (related != (RelatedField) null)
          targetIndex = related.FieldAccessor().GetIndex();
      }
      // Steps run in this order: this Pre, target Pre, this Main, target Post, this Post. The
      // target steps are added only for whole-row actions or linked columns, and the target gets
      // no Main step.
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Pre, true, false);
      if (targetIndex != -1 || index == -1)
        action.AddChildAction((RowsetBase) this.changeBinding.Target(), targetItem, targetIndex, ChangeReason.Pre, true, false);
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Main, true, false);
      if (targetIndex != -1 || index == -1)
        action.AddChildAction((RowsetBase) this.changeBinding.Target(), targetItem, targetIndex, ChangeReason.Post, true, false);
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Post, true, false);
    }

    internal IndexedChangeBinding SimpleEntityRef {
      get {
        return this.changeBinding;
      }
    }
  }

  /// <summary>
  /// Presents rows assembled from a chain of entity rowsets joined by relation bindings. Its
  /// storage and binding columns live in the diagram rowset given at construction.
  /// </summary>
  class ComplexEntityRowset : RowsetBase {
    private ComplexDiagramEntityRowset diagramEntity;
    private ParentRelationBinding rootEntity;
    /// <summary>
    /// Set in Initialize when a rowset earlier in the chain is the same as the last entity's
    /// target. AllowDelete2 reads it.
    /// </summary>
    private bool hasRepeatedTarget;

    internal ComplexEntityRowset(ComplexDiagramEntityRowset diagramEntity, string name, C1.Data.SchemaObjects.CompositeTable table)
      : base(name, (C1.Data.SchemaObjects.BaseTable) table) {
      this.diagramEntity = diagramEntity;
    }

    internal ParentRelationBinding AddSimpleEntity(SimpleEntityRowset entity, RelationBinding parent, C1.Data.SchemaObjects.TableView tableView, DataRelation relation, string label) {
      // The first simple entity becomes the root binding and ignores parent. Later ones are
      // attached as children of the given parent. Each binding gets its own integer column in the
      // diagram storage.
      if (this.rootEntity == null) {
        this.rootEntity = new ParentRelationBinding((RowsetBase) this, entity, tableView, this.diagramEntity.AddColumn(RowsetBase.IntType), relation, label);
        ((RowsetBase) entity).RegisterLink((RowBinding) this.rootEntity);
        return this.rootEntity;
      } else {
        ParentRelationBinding binding = new ParentRelationBinding((RowsetBase) this, entity, tableView, this.diagramEntity.AddColumn(RowsetBase.IntType), relation, label);
        parent.AddChild((RelationBinding) binding);
        ((RowsetBase) entity).RegisterLink((RowBinding) binding);
        return binding;
      }
    }

    internal ChildRelationBinding AddCompositeEntity(SimpleEntityRowset entity, RelationBinding parent, C1.Data.SchemaObjects.TableView tableView, DataRelation relation, string label) {
      // A composite child binding gets an integer column and a long column in the diagram storage.
      ChildRelationBinding binding = new ChildRelationBinding((RowsetBase) this, entity, tableView, this.diagramEntity.AddColumn(RowsetBase.IntType), this.diagramEntity.AddColumn(RowsetBase.LongType), relation, label);
      parent.AddChild((RelationBinding) binding);
      ((RowsetBase) entity).RegisterLink((RowBinding) binding);
      return binding;
    }

    internal EntityItem AddField(C1.Data.SchemaObjects.TableField field) {
      EntityItem item = (EntityItem) new StoredColumnField(field, this.diagramEntity.AddColumn(field.Name, field.Type));
      this.GetColumnList().AddItem(item);
      return item;
    }

    internal RelatedField AddEntityColumn(C1.Data.SchemaObjects.TableField field, EntityItem source, RowBinding binding) {
      RelationBinding relation = binding as RelationBinding;
      // Without a relation binding, the binding is found by searching from the root for the rowset
      // that owns the source field.
      if (relation == null)
        relation = this.rootEntity.FindBinding(source.GetOwnerRowset());
      RelatedField related = new RelatedField(field, relation, source.GetIndex());
      this.GetColumnList().AddItem((EntityItem) related);
      return related;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override RowsetBase StorageRowset {
      get {
        return (RowsetBase) this.diagramEntity;
      }
    }

    internal override void Initialize(C1.Data.InternalImpl.RowsetSession session, DataSet dataSet) {
      base.Initialize(session, dataSet);
      ParentRelationBinding last = this.GetLastEntity();
      // The loop stops before the binding that has no parent binding, so the last entity is never
      // compared with itself.
      for (ParentRelationBinding binding = this.rootEntity; binding != null && binding.FindParentBinding() != null; binding = binding.FindParentBinding()) {
        if (binding.Target() == last.Target())
          this.hasRepeatedTarget = true;
      }
    }

    internal override DataItem CreateItem(TableRow row) {
      // Items are created through AddRow, not from table rows, so this returns null.
      return (DataItem) null;
    }

    internal override void OnRowRemoved(int rowNo) {
      // The root binding's saved row is cleared, and the item is flagged NewlyAdded.
      this.rootEntity.SaveRow(rowNo, (TableRow) null);
      DataItem item = (DataItem) this.Items[rowNo];
      item.NewlyAdded = true;
    }

    internal override void OnRowDeleting(int rowNo) {
      // The root binding loads the row before listeners are told of the deletion.
      this.rootEntity.LoadRow(rowNo, (TableRow) null);
      this.OnItemDeleting((DataItem) this.GetItems()[rowNo]);
    }

    internal override void CopyRow(RowsetBase source, int rowNo, bool recursive, bool notify) {
      this.GetLastEntity().RefreshRow(source, rowNo, recursive, notify);
    }

    internal override void OnRowAdded(int index) {
      this.diagramEntity.OnRowAdded(index);
    }

    internal override void SetRowNo(int index, int rowNo) {
      base.SetRowNo(index, rowNo);
      this.diagramEntity.SetRowNo(index, rowNo);
    }

    internal override int FindRow(RowsetBase rowset, int rowNo) {
      if (rowset == this)
        return rowNo;
      RelationBinding binding = this.FindEntity(rowset);
      if (binding == null)
        return -1;
      return ((RowBinding) binding).GetRowIndex(rowNo);
    }

    internal override void Reset() {
      if (this.Columns != null)
        return;
      ArrayList fields = new ArrayList();
      // Walks the chain from the root and collects every non-null field linked to each target's
      // key columns. If any target has null key columns, Reset stops without setting Columns.
      for (ParentRelationBinding binding = this.rootEntity; binding != null; binding = binding.FindParentBinding()) {
        binding.Target().Reset();
        EntityItem[] keyColumns = binding.Target().GetColumns();
        if (keyColumns == null)
          return;
        RelatedField[] related = this.ColumnList.FindLinks(keyColumns, (RowBinding) binding);
        if (related != null) {
          for (int i = 0; i < related.Length; ++i) {
            if (related[i] != (RelatedField) null)
              fields.Add((object) related[i]);
          }
        }
      }
      // With no linked fields, Columns stays null, and a later Reset tries again.
      if (fields.Count == 0)
        return;
      this.Columns = new EntityItem[fields.Count];
      for (int i = 0; i < fields.Count; ++i)
        this.Columns[i] = (EntityItem) fields[i];
    }

    internal override int IndexOfValues(object[] values) {
      EntityItem[] columns = this.GetColumns();
      if (columns == null || columns.Length == 0)
        return -1;
      SimpleEntityRowset root = (SimpleEntityRowset) this.rootEntity.Target();
      EntityItem[] rootColumns = root.GetColumns();
      if (rootColumns == null || rootColumns.Length == 0)
        return -1;
      // The leading values are the root entity's key and locate its row. The remaining values are
      // matched column by column against each candidate row. Example: with a one-column root key
      // and three columns here, values[0] finds the root row, and values[1] and values[2] are
      // compared with columns 1 and 2.
      object[] rootValues = new object[rootColumns.Length];
      int i;
      for (i = 0; i < rootColumns.Length; ++i)
        rootValues[i] = values[i];
      int rootRowNo = ((RowsetBase) root).IndexOfValues(rootValues);
      if (rootRowNo == -1)
        return -1;
      ArrayList rows = new ArrayList();
      this.rootEntity.CollectRows(rows, rootRowNo);
      if (rows.Count == 0)
        return -1;
      for (int k = 0; k < rows.Count; ++k) {
        int rowNo = (int) rows[k];
        bool match = true;
        for (int c = rootColumns.Length; match && c < columns.Length; ++c) {
          if (!columns[c].GetCurrentValue(rowNo).Equals(values[c]))
            match = false;
        }
        if (match)
          return rowNo;
      }
      return -1;
    }

    internal override void AttachReferences(DataAction action) {
      DataItemAction itemAction = action as DataItemAction;
      IndexedItemAction indexedAction = action as IndexedItemAction;
      DataItem item = itemAction == null ? (DataItem) null : itemAction.Item;
      int index = indexedAction == null ? -1 : indexedAction.Index;
      // The item lookup's result is not used.
      if (index != -1)
        this.ColumnList.GetItem(index);
      // The order is this Pre, bound entities Pre, this Main, bound entities Post, this Post.
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Pre, true, false);
      this.AttachEntityReferences(action, item, ChangeReason.Pre);
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Main, true, false);
      this.AttachEntityReferences(action, item, ChangeReason.Post);
      action.AddChildAction((RowsetBase) this, item, index, ChangeReason.Post, true, false);
    }

    private void AttachEntityReferences(DataAction action, DataItem item, ChangeReason reason) {
      // When the action lists descriptors, each RelatedField among them adds a step on its own
      // rowset at that field's index. Otherwise each relation link that the action accepts adds a
      // whole-row step on its target.
      if (action.ItemCount != 0) {
        for (int i = 0; i < action.ItemCount; ++i) {
          RelatedField field = action.GetDescriptor(i) as RelatedField;
          if (field != (RelatedField) null) {
            int fieldIndex = field.FieldAccessor().GetIndex();
            int rowIndex = item == null ? -1 : field.GetBoundRowIndex(item.RowNo);
            DataItem related = rowIndex == -1 ? (DataItem) null : (DataItem) field.Rowset().GetItems()[rowIndex];
            action.AddChildAction((RowsetBase) field.Rowset(), related, fieldIndex, reason, true, false);
          }
        }
      } else {
        foreach (RowBinding link in this.ChildLinks) {
          if (link is RelationBinding && action.Accepts(link)) {
            int rowIndex = item == null ? -1 : link.GetRowIndex(item.RowNo);
            DataItem related = rowIndex == -1 ? (DataItem) null : (DataItem) link.Target().GetItems()[rowIndex];
            action.AddChildAction((RowsetBase) link.Target(), related, -1, reason, true, false);
          }
        }
      }
    }

    internal void AddRow(TableRow row) {
      // Builds a CompositeTableRow tied to a new C1DataRow in both directions and appends it to
      // the items.
      C1DataRow dataRow = this.Table.CreateRow();
      CompositeTableRow item = new CompositeTableRow((RowsetBase) this, row, dataRow);
      dataRow.InternalRowObj = item;
      this.GetItems().Add((DataItem) item);
    }

    internal void RemoveRowAt(int index) {
      this.GetItems().DeleteItemAt(index);
    }

    internal ParentRelationBinding GetLastEntity() {
      ParentRelationBinding last = (ParentRelationBinding) null;
      // Follows the parent bindings from the root to the end of the chain. The result is null when
      // no root exists.
      for (ParentRelationBinding binding = this.rootEntity; binding != null; binding = binding.FindParentBinding())
        last = binding;
      return last;
    }

    internal RelationBinding FindEntity(RowsetBase rowset) {
      return this.FindEntityInChain((RelationBinding) this.rootEntity, rowset);
    }

    /// <summary>
    /// Depth-first search through the child bindings. The first binding whose target is the given
    /// rowset wins.
    /// </summary>
    internal RelationBinding FindEntityInChain(RelationBinding binding, RowsetBase rowset) {
      if (binding.Target() == rowset)
        return binding;
      for (int i = 0; i < binding.ChildCount(); ++i) {
        RelationBinding child = binding.GetChild(i);
        RelationBinding found = this.FindEntityInChain(child, rowset);
        if (found != null)
          return found;
      }
      return (RelationBinding) null;
    }

    protected internal override void OnItemDeleted(DataItem item) {
      base.OnItemDeleted(item);
      // Child targets are told of the change only when the storage rowset has segments.
      if (this.StorageRowset.GetSegments() == null)
        return;
      foreach (RowBinding link in this.GetChildLinks()) {
        DataItem related = link.GetRowByNo(item);
        if (related != null)
          link.Target().OnItemChanged(related);
      }
    }

    internal ComplexDiagramEntityRowset ComplexDiagramEntity {
      get {
        return this.diagramEntity;
      }
    }

    internal ParentRelationBinding RootSimpleEntity {
      get {
        return this.rootEntity;
      }
    }

    internal override bool AllowAddNew2() {
        if (!base.AllowAddNew2())
          return false;
        // Adding also needs the last entity in the chain to allow it.
        return this.GetLastEntity().CanAddNew();
    }

    internal override bool AllowDelete2() {
        if (!base.AllowDelete2())
          return false;
        // Deleting is refused when the last entity's rowset also appears earlier in the chain, as
        // found in Initialize.
        if (this.hasRepeatedTarget)
          return false;
        return this.GetLastEntity().CanDelete();
    }
  }
}
